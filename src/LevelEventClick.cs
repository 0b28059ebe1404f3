/*
 * Represents one level marker on the map. InitData stores the level and config, RefreshInfo picks
 * the material, scale and selection effect from the current and highest levels, and ShowNumberMode
 * shows either a lock or a 3D number, plus bonus and boss markers. A click on a reachable level
 * selects it, and through OnSelectLevelAction every enabled marker refreshes and blocks further
 * clicks. Half a second later the road is built and the main window is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelEventClick : MonoBehaviour, IPointerClickHandler
{
    [Header("关卡等级")]
    public int level = 1;
    [Header("TextMesh")]
    public TextMesh textMesh;

    [Header("模型")]
    public GameObject mode;

    [Header("材质列表")]
    public Material[] matList;

    [Header("位数列表")]
    public GameObject[] digitList;

    [Header("数字网格列表")]
    public Mesh[] meshList;

    [Header("锁")]
    public GameObject lockGo;

    [Header("Bonus")]
    public GameObject bonusGo;
    public GameObject bonusGo_Broken;

    [Header("Boss")]
    public GameObject bossGo;

    public GameObject bossMode;
  
    [Header("选中特效")]
    public GameObject selectEffect;

    StageConfig _stageConfig;

    /// <summary>
    /// RefreshInfo(true) sets this after a selection and OnEnable clears it, so only one selection
    /// goes through each time the map is shown.
    /// </summary>
    bool isTrigger;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (level == GameMgr.Instance.CurLevel)
        {
            return;
        }
        if (isTrigger)
            return;
        if (level <= GameMgr.Instance.HeightestLevel)
        {
             // Among reached levels, a non-normal road type can be chosen only when it is the
             // highest level reached.
             if (_stageConfig.GetInfo(level).roadType != RoadType.normal
                && level != GameMgr.Instance.HeightestLevel)
                return;
            SoundSys.Instance.PlaySoundByType(SoundType.Button, 1f, 1f, 0f);
            GameMgr.Instance.SetCurLevel(level);






            Debugger.LogError("当前关卡等级 ：" + level);
            if (ActionMgr.Instance.OnSelectLevelAction != null)
            {
                // Every enabled marker subscribed RefreshInfo in OnEnable, so this refreshes them
                // all and sets their isTrigger.
                ActionMgr.Instance.OnSelectLevelAction(true);
            }


            StartCoroutine(ReturnMainWindow());
        }
    }
    IEnumerator ReturnMainWindow()
    {
        //等太阳动画播放完了才切场景
        yield return new WaitForSeconds(0.5f);


        SceneGen.Instance.GenerateRoadClip(GameMgr.Instance.ReturnInfoId(), true);
        MainWindow.Instance.MapToMainWindow();
    }

    void OnEnable()
    {
        ActionMgr.Instance.OnSelectLevelAction += RefreshInfo;
        isTrigger = false;
    }
    void OnDisable()
    {
        ActionMgr.Instance.OnSelectLevelAction -= RefreshInfo;
    }

    /// <summary>
    /// Must run before any refresh, since the refresh methods read _stageConfig.
    /// </summary>
    public void InitData(int _level)
    {
        _stageConfig = Launch.Instance.ScriptableObjectAssetsCtr.stageConfig;
        level = _level;
        RefreshInfo(false);
    }
    void ShowNumberMode()
    {
        if (level < 0)
            return;
        int index;
        if (GameMgr.Instance.HeightestLevel < level)
        {
            lockGo.SetActive(true);
            for (int i = 0; i < digitList.Length; i++)
            {
                digitList[i].SetActive(false);
            }
        }
        else
        {
            lockGo.SetActive(false);
            // Each digit group holds one child per digit. Level 7 uses group 0 with mesh 7, level
            // 42 uses group 1 with meshes 4 and 2, and level 123 uses group 2 with meshes 1, 2 and
            // 3.
            if (level < 10)
            {
                index = 0;
                digitList[index].transform.GetChild(0).GetComponent<MeshFilter>().mesh = meshList[level];
            }
            else if (level < 100)
            {
                index = 1;
                digitList[index].transform.GetChild(0).GetComponent<MeshFilter>().mesh = meshList[level / 10];
                digitList[index].transform.GetChild(1).GetComponent<MeshFilter>().mesh = meshList[level % 10];
            }
            else
            {
                index = 2;
                digitList[index].transform.GetChild(0).GetComponent<MeshFilter>().mesh = meshList[level / 100];
                digitList[index].transform.GetChild(1).GetComponent<MeshFilter>().mesh = meshList[level % 100 / 10];
                digitList[index].transform.GetChild(2).GetComponent<MeshFilter>().mesh = meshList[level % 100 % 10];
            }

            for (int i = 0; i < digitList.Length; i++)
            {
                digitList[i].SetActive(i == index);
            }
        }



        //bonus显示判断
        if (_stageConfig.GetInfo(level).roadType == RoadType.Bonus)
        {
            // An unreached bonus level shows the intact marker and a reached one shows the broken
            // marker.
            if (GameMgr.Instance.HeightestLevel < level)
            {
                bonusGo.SetActive(true);
                bonusGo_Broken.SetActive(false);
            }
            else
            {
                bonusGo.SetActive(false);
                bonusGo_Broken.SetActive(true);
            }
        }
        else
        {
            bonusGo.SetActive(false);
            bonusGo_Broken.SetActive(false);
        }

        bool isShow = _stageConfig.GetInfo(level).roadType == RoadType.Boss;
        bossGo.SetActive(isShow);

        if (isShow)
        {
            if (bossMode != null)
                Destroy(bossMode);

            // Boss prefabs are picked by tens, so level 10 takes entry 0 and level 20 takes entry
            // 1. Any older boss model is destroyed first so that only one stays.
            int i = level / 10 - 1;
            bossMode = Instantiate(SceneGen.Instance.bossMapPrefabs[i], bossGo.transform);
        }
    }

    void RefreshInfo(bool isFlag)
    {
        int curLevel = GameMgr.Instance.CurLevel;
        // Locked levels use material 0, the current level uses material 2 at 1.3 scale, and other
        // reached levels use material 1.
        if (level > GameMgr.Instance.HeightestLevel)
        {
            mode.GetComponent<MeshRenderer>().material = matList[0];
            transform.localScale = Vector3.one;
        }
        else
        if (level == curLevel)
        {
            mode.GetComponent<MeshRenderer>().material = matList[2];
            transform.localScale = Vector3.one * 1.3f;
        }
        else
        {
            mode.GetComponent<MeshRenderer>().material = matList[1];
            transform.localScale = Vector3.one;
        }
        selectEffect.SetActive(level == curLevel);

        isTrigger = isFlag;

        ShowNumberMode();
    }
}
