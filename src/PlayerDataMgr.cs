/*
 * Keeps the player's three upgrade levels (fire rate, damage and coin income) and turns each into
 * numbers through the growth configs. LoadPlayerData must run first: it takes the configs from
 * Launch.Instance.ScriptableObjectAssetsCtr and reads the levels from PlayerPrefs, and every
 * getter below depends on both. Each level-up method raises one level and then saves all three.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerDataMgr
{
    private static PlayerDataMgr _instance;

    private readonly string Key_CurShootSpeedLevel = "Key_CurShootSpeedLevel";
    private readonly string Key_CurDamageLevel = "Key_CurDamageLevel";
    private readonly string Key_CurCoinLevel = "Key_CurCoinLevel";

    private CoinIncomeGrowthConfig _coinInComeGrowthConfig;
    private DamageGrowthConfig _damageGrowthConfig;
    private ShootSpeedGrowthConfig _shootSpeedGrowthConfig;

    private GunConfig _gunConfig;
    private TrailConfig _trailConfig;
    private PlayerModeConfig _playerModeConfig;

    /// <summary>
    /// Upgrade levels, starting at 1 when nothing has been saved.
    /// </summary>
    private int curShootSpeedLevel;
    private int curDamageLevel;
    private int curCoinLevel;

    public static PlayerDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerDataMgr();
            }
            return _instance;
        }
    }

    public void LoadPlayerData()
    {
        _coinInComeGrowthConfig = Launch.Instance.ScriptableObjectAssetsCtr.coinInComeGrowthConfig;
        _damageGrowthConfig = Launch.Instance.ScriptableObjectAssetsCtr.damageGrowthConfig;
        _shootSpeedGrowthConfig = Launch.Instance.ScriptableObjectAssetsCtr.shootSpeedGrowthConfig;

        // Levels are stored as strings, so they are read with GetString and parsed. The default
        // "1" starts a new player at level 1, and a stored value that isn't an integer makes
        // int.Parse throw FormatException.
        curShootSpeedLevel = int.Parse(PlayerPrefs.GetString(Key_CurShootSpeedLevel, "1"));
        curDamageLevel = int.Parse(PlayerPrefs.GetString(Key_CurDamageLevel, "1"));
        curCoinLevel = int.Parse(PlayerPrefs.GetString(Key_CurCoinLevel, "1"));
    }

    #region 玩家属性
    public int CurShootSpeedLevel
    {
        get { return curShootSpeedLevel; }
    }

    public int CurDamageLevel
    {
        get { return curDamageLevel; }
    }

    public int CurCoinLevel
    {
        get { return curCoinLevel; }
    }

    /// <summary>
    /// 获取射速对应的数值
    /// </summary>
    public float GetShootSpeedByLevel(int _level)
    {
        // Takes any level, not only the current one.
        return _shootSpeedGrowthConfig.GetInfo(_level).shootSpeed;
    }

    /// <summary>
    /// 当前射速
    /// </summary>
    /// <returns></returns>
    public float GetCurShootSpeed()
    {
        return GetShootSpeedByLevel(curShootSpeedLevel);
    }

    /// <summary>
    /// 获取射速升级提升数值
    /// </summary>
    public float GetCurShootPercent()
    {
        // This and the cost below are read from the current level's entry, not the next level's.
        return _shootSpeedGrowthConfig.GetInfo(curShootSpeedLevel).percent;
    }

    /// <summary>
    /// 获取升级射速需要金币
    /// </summary>
    public int GetLevelUpShootSpeedNeedCoin()
    {
        return _shootSpeedGrowthConfig.GetInfo(curShootSpeedLevel).spend;
    }

    /// <summary>
    /// 获取伤害数值
    /// </summary>
    public int GetCurDamage()
    {
        // Damage comes straight from the current damage level's entry.
        return _damageGrowthConfig.GetInfo(curDamageLevel).damage;
    }

    /// <summary>
    /// 获取伤害升级提升数值
    /// </summary>
    public float GetCurDamagePercent()
    {
        return _damageGrowthConfig.GetInfo(curDamageLevel).percent;
    }

    /// <summary>
    /// 获取升级伤害需要金币
    /// </summary>
    public int GetLevelUpDamageNeedCoin()
    {
        return _damageGrowthConfig.GetInfo(curDamageLevel).spend;
    }

    /// <summary>
    /// 获取金币收益对应的数值
    /// </summary>
    public int GetMultiplierByLevel()
    {
        // The income value comes from the current coin level's entry.
        return _coinInComeGrowthConfig.GetInfo(curCoinLevel).coinIncome;
    }

    /// <summary>
    /// 获取金币收益升级提升数值
    /// </summary>
    public float GetMultiplierPercent()
    {
        return _coinInComeGrowthConfig.GetInfo(curCoinLevel).percent;
    }

    /// <summary>
    /// 获取升级金币收益需要金币
    /// </summary>
    public int GetLevelUpCoinMultiplierNeedCoin()
    {
        return _coinInComeGrowthConfig.GetInfo(curCoinLevel).spend;
    }

    /// <summary>
    /// 升级射速等级
    /// </summary>
    public void LevelUpShootSpeedLevel()
    {
        // Raises the level by one without checking coins or a maximum, then saves.
        curShootSpeedLevel++;
        SaveData();
    }

    public void LevelUpDamageLevel()
    {
        curDamageLevel++;
        SaveData();
    }

    public void LevelUpCoinMultiplier()
    {
        curCoinLevel++;
        SaveData();
    }

    /// <summary>
    /// Writes all three levels on every call, so any level-up persists the whole set.
    /// </summary>
    private void SaveData()
    {
        PlayerPrefs.SetString(Key_CurShootSpeedLevel, curShootSpeedLevel.ToString());
        PlayerPrefs.SetString(Key_CurDamageLevel, curDamageLevel.ToString());
        PlayerPrefs.SetString(Key_CurCoinLevel, curCoinLevel.ToString());
    }

    #endregion

}
