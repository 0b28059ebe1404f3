using UnityEngine;

/// <summary>
/// Holds every config asset. It sits on the prefab Launch instantiates, and the game reads the
/// configs through Launch.Instance.ScriptableObjectAssetsCtr.
/// </summary>
public class ScriptableObjectAssetsCtr : MonoBehaviour
{
    [Header("预设资源")]
    public RoadClipListConfig roadListConfig;
    public PlayerModeListConfig _playerModeListConfig;
    public GunListConfig _gunListConfig;
    public TrailListConfig _trailListConfig;
    public TrailIconListConfig _trailIconListConfig;
    public EnemyListConfig _enemyListConfig;
    public GunIconListConfig _gunIconListConfig;

    [Header("表格数据")]
    public StageConfig stageConfig;
    public CoinIncomeGrowthConfig coinInComeGrowthConfig;
    public DamageGrowthConfig damageGrowthConfig;
    public ShootSpeedGrowthConfig shootSpeedGrowthConfig;
    public PlayerModeConfig playerModeConfig;
    public GunConfig gunConfig;
    public TrailConfig trailConfig;
    public TaskConfig taskConfig;
}
