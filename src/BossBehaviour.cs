using UnityEngine;

/// <summary>
/// Sits on the boss spawn point of a boss road, ahead of its WarningTrigger. When the running
/// player comes within startDistance it spawns the level's boss (SceneGen.bossPrefabs, chosen by
/// tens digit as the map does), starts the fight and keeps the boss the same distance ahead of the
/// player. If the boss is still alive after fightTime seconds it runs away and the stage is lost.
/// </summary>
public class BossBehaviour : MonoBehaviour
{
    public static BossBehaviour Instance;

    [Header("开始战斗的距离")]
    public float startDistance = 40f;

    [Header("战斗时间（秒），超时Boss逃跑")]
    public float fightTime = 20f;

    [Header("动画")]
    public string enterAni = "Run";
    public string runAwayAni = "RunAway";

    private Boss boss;
    private float keepDistance;
    private float timer;
    private bool isStarted;
    private bool isFighting;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (!GameMgr.Instance.isPlaying)
        {
            return;
        }
        float playerZ = PlayerController.Instance.mTrans.position.z;
        if (!isStarted)
        {
            if (transform.position.z - playerZ <= startDistance)
            {
                StartFight(playerZ);
            }
            return;
        }
        if (!isFighting || boss == null)
        {
            return;
        }
        Vector3 pos = boss.transform.position;
        pos.z = playerZ + keepDistance;
        boss.transform.position = pos;
        timer += Time.deltaTime;
        if (timer >= fightTime)
        {
            SceneControl.Instance.BossRunAwayGameOver();
        }
    }

    private void StartFight(float playerZ)
    {
        isStarted = true;
        isFighting = true;
        timer = 0f;
        GameObject[] prefabs = SceneGen.Instance.bossPrefabs;
        int index = Mathf.Clamp(GameMgr.Instance.CurLevel / 10 - 1, 0, prefabs.Length - 1);
        GameObject go = Instantiate(prefabs[index], SceneGen.Instance.dynamicRoot);
        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
        go.SetActive(true);
        boss = go.GetComponent<Boss>();
        keepDistance = transform.position.z - playerZ;
        PlayBossAni(enterAni);
        SoundSys.Instance.PlaySoundByType(SoundType.BossEnter);
        // PlayWindow starts following Boss.Instance's health from here.
        if (SceneControl.Instance.OnBossStartClick != null)
        {
            SceneControl.Instance.OnBossStartClick(true);
        }
    }

    /// <summary>
    /// Stops the chase and plays the run-away animation. SceneControl.BossRunAwayGameOver calls it.
    /// </summary>
    public void PlayBossRunAwaryAni()
    {
        isFighting = false;
        PlayBossAni(runAwayAni);
        SoundSys.Instance.PlaySoundByType(SoundType.BossExit);
    }

    private void PlayBossAni(string state)
    {
        if (boss != null && boss.anim != null)
        {
            boss.anim.CrossFade(state, 0.1f);
        }
    }
}
