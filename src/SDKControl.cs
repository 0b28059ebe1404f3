using System;
using ByteDance.Union;
using SDKs;
using UnityEngine;

/// <summary>
/// On the scene object "SDKControl". Forwards statistics, level events and ads to the platform's
/// SDK (Android or iOS; none elsewhere). The platform reports an ad's outcome with a message to
/// this object: ShowAdCallBack("1") for a finished ad, any other text for a failed or closed one.
/// </summary>
public class SDKControl : MonoBehaviour
{
    public static SDKControl Instance;

    [Header("iOS广告示例")]
    public Example example;

    private IBaseSDK _sdk;
    /// <summary>
    /// The waiting ad's callback, called once by ShowAdCallBack.
    /// </summary>
    private Action<bool> _adCallBack;

    private void Awake()
    {
        Instance = this;
        if (Application.platform == RuntimePlatform.Android)
        {
            _sdk = new AndroidSDK();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _sdk = new iOSSDk(example);
        }
    }

    /// <summary>
    /// 数据统计
    /// </summary>
    public void DoStatistics(int id, string eventName)
    {
        if (_sdk != null)
        {
            _sdk.DoStatistics(id.ToString(), eventName);
        }
    }

    /// <summary>
    /// 开始关卡统计
    /// </summary>
    public void DoStartLevel(string level)
    {
        if (_sdk != null)
        {
            _sdk.DoStartLevel(level);
        }
    }

    /// <summary>
    /// 显示广告: time stops until the outcome comes. Without an SDK the ad fails at once.
    /// </summary>
    public void ShowAd(AdType adType, string adId, Action<bool> callBack)
    {
        _adCallBack = callBack;
        Time.timeScale = 0;
        if (_sdk != null)
        {
            _sdk.ShowAd(adType, adId);
        }
        else
        {
            ShowAdCallBack("0");
        }
    }

    /// <summary>
    /// 广告结果回调 (platform message): "1" or "true" means the ad was watched to the end. Time runs
    /// again, and the kept callback is called once; a repeated message finds none.
    /// </summary>
    public void ShowAdCallBack(string result)
    {
        Action<bool> callBack = _adCallBack;
        _adCallBack = null;
        Time.timeScale = 1;
        if (callBack != null)
        {
            callBack(result == "1" || string.Equals(result, "true", StringComparison.OrdinalIgnoreCase));
        }
    }
}
