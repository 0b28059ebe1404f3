/*
 * Boots the game in a fixed order: Start waits for the LoadingData coroutine and only then
 * activates sceneStart. LoadingData spawns the config-holder prefab, then initializes each manager
 * singleton and deserializes each config list, yielding one frame between steps. Later steps
 * depend on earlier ones, since PlayerDataMgr reads its configs through
 * Launch.Instance.ScriptableObjectAssetsCtr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Launch : MonoBehaviour
{
    [Header("是否开启测试路段")]
    public bool isOpen;

    [Header("测试路段index")]
    public int index;

    [Header("ScriptableObjectAssetsCtr GameObject")]
    public GameObject ScriptableObjectAssetsCtrGo;
    /// <summary>
    /// Null until CreatScriptableObjectAssets runs at the start of LoadingData.
    /// </summary>
    private ScriptableObjectAssetsCtr _ScriptableObjectAssetsCtr;
    public ScriptableObjectAssetsCtr ScriptableObjectAssetsCtr
    {
        get
        {
            return _ScriptableObjectAssetsCtr;
        }
    }

    public GameObject sceneStart;

    public static Launch Instance;

    private void Awake()
    {
        // Assigned in Awake, so it is set before this object's Start begins loading.
        Instance = this;
    }

    [Header("主角动画")]
    public AnimationClip[] aniClips;

    IEnumerator Start()
    {
        yield return StartCoroutine(LoadingData());
        sceneStart.gameObject.SetActive(true);
    }

    /// <summary>
    /// 实例化一个ScriptableObjectAssets
    /// </summary>
    void CreatScriptableObjectAssets()
    {
        GameObject assetsCtrGo = Instantiate(ScriptableObjectAssetsCtrGo);
        // Parented under this object, so the spawned holder is destroyed along with it.
        assetsCtrGo.transform.SetParent(this.transform);
        _ScriptableObjectAssetsCtr = assetsCtrGo.GetComponent<ScriptableObjectAssetsCtr>();
    }

    IEnumerator LoadingData()
    {
        SDKControl.Instance.DoStatistics(1, "进入加载界面");

        // Must come first, because the config and player-data steps below read
        // _ScriptableObjectAssetsCtr.
        CreatScriptableObjectAssets();
        yield return null;
        PowMgr.Instance.Init();
        yield return null;
        GiftMgr.Instance.Init();
        yield return null;
        PlayerDataMgr.Instance.LoadPlayerData();
        yield return null;
        _ScriptableObjectAssetsCtr.roadListConfig.Deserialize();
        yield return null;
        _ScriptableObjectAssetsCtr._playerModeListConfig.Deserialize();
        yield return null;
        _ScriptableObjectAssetsCtr._gunListConfig.Deserialize();
        yield return null;
        _ScriptableObjectAssetsCtr._trailListConfig.Deserialize();
        yield return null;
        _ScriptableObjectAssetsCtr._trailIconListConfig.Deserialize();
        yield return null;
        _ScriptableObjectAssetsCtr._enemyListConfig.Deserialize();
        yield return null;
        _ScriptableObjectAssetsCtr._gunIconListConfig.Deserialize();
        yield return null;
        TaskMgr.Instance.LoadingData();
        yield return null;
        SkinMgr.Instance.LoadSkinStatus();
        yield return null;
        CurrencyMgr.Instance.LoadingData();
        yield return null;
        // Runs last and passes the test-road flag and index, so test mode can replace the saved
        // highest level.
        GameMgr.Instance.LoadingData(index, isOpen);

        SDKControl.Instance.DoStatistics(2, "进入主界面");
    }
}
