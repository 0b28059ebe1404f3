using UnityEngine;

/// <summary>
/// Gold and keys, kept in memory and saved through PlayerPrefs.
/// </summary>
public class CurrencyMgr
{
    private static CurrencyMgr _instance;
    public static CurrencyMgr Instance {
        get
        {
            if (_instance == null)
            {
                _instance = new CurrencyMgr();
            }
            return _instance;
        }
    }

    private readonly string Key_Gold = "Key_RunAndShooting_Gold";
    private readonly string Key_Key = "Key_RunAndShooting_Key";
    private int _gold; //金币
    private int _key; //钥匙

    /// <summary>
    /// 货币刷新回调
    /// </summary>
    public System.Action OnRefreshCurrencyAction;

    /// <summary>
    /// 加载货币数据. A fresh player starts with none of either.
    /// </summary>
    public void LoadingData()
    {
        _gold = PlayerPrefs.GetInt(Key_Gold, 0);
        _key = PlayerPrefs.GetInt(Key_Key, 0);
    }

    public int GetGold
    {
        get { return _gold; }
    }

    public int GetKey
    {
        get { return _key; }
    }

    /// <summary>
    /// Adds num, saves and raises OnRefreshCurrencyAction; a key change also raises
    /// ActionMgr.OnRefreshKeyImageAction.
    /// </summary>
    public void AddCurrency(CurrencyType type, int num = 1)
    {
        if (type == CurrencyType.Gold)
        {
            _gold += num;
            PlayerPrefs.SetInt(Key_Gold, _gold);
        }
        else
        {
            _key += num;
            PlayerPrefs.SetInt(Key_Key, _key);
            if (ActionMgr.Instance.OnRefreshKeyImageAction != null)
            {
                ActionMgr.Instance.OnRefreshKeyImageAction();
            }
        }
        if (OnRefreshCurrencyAction != null)
        {
            OnRefreshCurrencyAction();
        }
    }
}
