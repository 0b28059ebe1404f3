using System;
using UnityEngine;

/// <summary>
/// 礼包管理
/// </summary>
public class GiftMgr : IUpdate
{
    /// <summary>
    /// Holds the countdown start as DateTime.ToString(). Init parses it back with the current
    /// culture.
    /// </summary>
    private const string keyGiftLastTime = "keyGiftLastTime";
    private static GiftMgr _instance;
    /// <summary>
    /// 礼包倒计时时长
    /// </summary>
    int GiftCountDownStep = 80;

    /// <summary>
    /// Countdown length in seconds, copied from GiftCountDownStep (80) in Init.
    /// </summary>
    int timeStep;

    bool isCountDown = false;

    private DateTime _startTime;
    /// <summary>
    /// 缓存启动倒计时时间戳
    /// </summary>
    private DateTime startTime
    {
        // Every set also saves to PlayerPrefs. Init assigns the backing field instead, so loading
        // writes nothing back.
        set
        {
            _startTime = value;
            PlayerPrefs.SetString(keyGiftLastTime, _startTime.ToString());
        }
        get
        {
            return _startTime;
        }
    }

    public GiftMgr()
    {
         
    }

    /// <summary>
    /// 礼包倒计时
    /// </summary>
    float countDown;

    public bool IsCountDown
    {
        get
        {
            return isCountDown;
        }
    }

    public static GiftMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GiftMgr();
            }
            return _instance;
        }
    }

    #region 公共处理方法
    /// <summary>
    /// 初始化在线礼包信息
    /// </summary>
    public void Init()
    {
        timeStep = GiftCountDownStep;
        string times = PlayerPrefs.GetString(keyGiftLastTime);

        // An empty string means no gift was ever opened. Any saved start resumes the check, which
        // ends on the first Update if 80 s have already passed.
        if (!times.Equals(string.Empty))
        {
            DateTime lastTime = DateTime.Parse(times);

            _startTime = lastTime;
            isCountDown = true;
        }
        UpdataMgr.Rigist(this);
    }

    public void Update()
    {
        if (isCountDown)
        {
            //开始倒计时
            DateTime nowData = DateTime.Now;
            TimeSpan timeSpan = nowData - startTime;

            int timeInt = (int)timeSpan.TotalSeconds;

            // The end depends on wall-clock time since the start, so it also runs while the app is
            // closed. countDown only holds the displayed remainder, read from the same clock.
            if (timeInt >= timeStep)
            {
                //倒计时结束
                isCountDown = false;
            }

            countDown = timeStep - (float)timeSpan.TotalSeconds;
        }
    }

    /// <summary>
    /// 获取礼包倒计时
    /// </summary>
    public float GetGiftTime
    {
        get { return countDown; }
    }
    /// <summary>
    /// 开礼包
    /// </summary>
    public void OpenGift()
    {
        // Opening while a countdown runs does nothing.
        if (!isCountDown)
        {
            countDown = timeStep;
            isCountDown = true;
            startTime = DateTime.Now;
        }
    }

    /// <summary>
    /// 保存当前系统时间
    /// </summary>
    public void SaveCurTime()
    {
        startTime = DateTime.Now;
    }
    #endregion

}
