using UnityEngine;

/// <summary>
/// Sits on every boss prefab (SceneGen.bossPrefabs); BossBehaviour spawns it when the fight starts.
/// Its health is the current stage's bossHp. Bullets hurt it through Hurt, and at 0 it dies and the
/// stage is won. Instance is the boss alive in the scene; SceneControl.CleanScene destroys it.
/// </summary>
public class Boss : MonoBehaviour
{
    public static Boss Instance;

    [Header("动画")]
    public Animator anim;

    [Header("死亡动画")]
    public string dieAni = "Die";

    private int bossHp;
    private int hp;
    private bool isDead;

    private void Awake()
    {
        Instance = this;
        // The stage is looked up by the current level, as SceneControl does for kill gold.
        StageInfo info = Launch.Instance.ScriptableObjectAssetsCtr.stageConfig.GetInfo(GameMgr.Instance.CurLevel);
        bossHp = Mathf.Max(1, info != null ? info.bossHp : 1);
        hp = bossHp;
    }

    /// <summary>
    /// Hits after death or once the game has stopped (run away, player dead) are ignored. The hit
    /// that takes the last health ends the stage with a win.
    /// </summary>
    public void Hurt(int damage)
    {
        if (isDead || !GameMgr.Instance.isPlaying)
        {
            return;
        }
        hp = Mathf.Max(0, hp - damage);
        if (hp > 0)
        {
            return;
        }
        isDead = true;
        if (anim != null)
        {
            anim.CrossFade(dieAni, 0.1f);
        }
        SoundSys.Instance.PlaySoundByType(SoundType.BossDie);
        SceneControl.Instance.KillBossFinishGame();
    }

    /// <summary>
    /// Health left as a fraction: 0.25 when 250 of 1000 remain.
    /// </summary>
    public float ReturnHpAmount()
    {
        return (float)hp / bossHp;
    }
}
