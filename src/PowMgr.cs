/*
 * Manages stamina: a count capped at 20 for timed refills, which regains one point per 120 seconds
 * of wall-clock time. The count and the refill start timestamp live in PlayerPrefs, so time passed
 * while the game was closed is credited on the first Update after Init. Init loads the state and
 * registers with UpdataMgr. expendPow starts the timer, Update turns elapsed time into points, and
 * the curPow setter stops the timer once the count reaches the cap.
 */
using System;
using UnityEngine;

public class PowMgr : IUpdate
{
    private const string keyPow = "Pow";

    private const string keyPowLastTime = "PowStartTime";
    private static PowMgr _instance;

    /// <summary>
    /// 体力总数
    /// </summary>
    private int _curPow;
    /// <summary>
    /// 体力最大值
    /// </summary>
    private int _allPow;

    /// <summary>
    /// Seconds per refill point, copied from EnergyRecoveryStep (120) in Init.
    /// </summary>
    int timeStep;

    bool isCountDown = false;

    private DateTime _startTime;

    /// <summary>
    /// 体力刷新事件
    /// </summary>
    public Action refreshEvent;

    public PowMgr()
    {
        
    }

    /// <summary>
    /// 体力恢复时间
    /// </summary>
    int EnergyRecoveryStep = 120;

    /// <summary>
    /// 体力恢复倒计时
    /// </summary>
    float countDown = 120;

    /// <summary>
    /// 缓存启动倒计时时间戳
    /// </summary>
    private DateTime startTime
    {
        // Every assignment also saves the time as text, so a restart resumes the same countdown.
        // Init writes _startTime directly, which saves nothing.
        set
        {
            _startTime = value;
            PlayerPrefs.SetString(keyPowLastTime, _startTime.ToString());
        }
        get
        {
            return _startTime;
        }
    }

    /// <summary>
    /// 当前体力数
    /// </summary>
    public int curPow
    {
        get
        {
            return _curPow;
        }
        set
        {
            // Only actual changes are processed and saved.
            if (_curPow != value)
            {
                _curPow = value;
                //体力满时停止倒计时
                if (_curPow >= _allPow)
                {
                    // At or above the cap the timer stops. Prop grants can push the count past 20,
                    // and it stays there.
                    isCountDown = false;
                }
                //体力为负时需要开始倒计时
                else if (_curPow < 0)
                {
                    // A negative result is clamped to 0 and the timer is started.
                    _curPow = 0;
                    isCountDown = true;
                }
                PlayerPrefs.SetInt(keyPow, _curPow);
            }
        }
    }

    public bool IsCountDown
    {
        get
        {
            return isCountDown;
        }
    }

    /// <summary>
    /// 获取Pow类的实例
    /// </summary>
    public static PowMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PowMgr();
            }
            return _instance;
        }
    }

    #region 公共处理方法
    /// <summary>
    /// 初始化体力数值
    /// </summary>
    public void Init()
    {
        _allPow = 20;
        timeStep = EnergyRecoveryStep;

        // With no saved timestamp, the string is the text of DateTime.MinValue.
        string times = PlayerPrefs.GetString(keyPowLastTime, DateTime.MinValue.ToString());
        if (!times.Equals(string.Empty))
        {
            // A missing count means full stamina (20). It is written to the field, so nothing is
            // saved here.
            _curPow = PlayerPrefs.GetInt(keyPow, _allPow);

            //当前体力小于最大体力时处理
            if (curPow >= _allPow)
            {
                isCountDown = false;
            }
            else
            {
                // Resumes from the saved start time, so the first Update credits all time elapsed
                // since then.
                DateTime lastTime = DateTime.Parse(times);

                _startTime = lastTime;
                //体力不足时需要开始倒计时
                isCountDown = true;
            }
        }
        else
        {
            curPow = _allPow;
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

            // For example, 250 s since the start with a 120 s step gives 2 points. startTime then
            // moves to now minus 10 s, so countDown reads 110.
            if (timeInt >= timeStep)
            {
                //倒计时结束、初始化倒计时
                //addPow
                int resultpow = timeInt / timeStep;
                // Uses the timed path, which clamps at the cap; if this fills stamina, the setter
                // clears isCountDown and later Updates skip the block.
                AddPow(resultpow);
                //started: the remainder (e.g. 10 s) already counts toward the next point
                startTime = nowData.AddSeconds(-(timeInt % timeStep));
            }

            // The time to the next point, read from the same clock as the refill.
            countDown = timeStep - (float)(nowData - startTime).TotalSeconds;
        }
    }

    /// <summary>
    /// 获取体力倒计时
    /// </summary>
    public float GetPowNumTime
    {
        get { return countDown; }
    }

    /// <summary>
    /// 添加体力
    /// </summary>
    /// <param name="pow">体力数量</param>
    /// <param name="isProp">true:授权获得的  false:倒计时获得的</param>
    public void AddPow(int pow, bool isProp = false)
    {
        //授权获得的
        if (isProp)
        {
            // Prop grants ignore the cap.
            curPow += pow;
        }
        else
        {
            // Timed refills apply only below the cap and are clamped, so 19 plus 3 becomes 20.
            if (curPow < _allPow)
            {
                curPow += pow;
                curPow = Mathf.Min(curPow, _allPow);
            }
        }

        // The display is refreshed only when a MainWindow instance exists.
        if (MainWindow.Instance != null)
        {
            MainWindow.Instance.RefreshPowNum();
        }
    }

    /// <summary>
    /// 扣除体力
    /// </summary>
    /// <param name="pow">体力消耗数量</param>
    public bool expendPow(int pow)
    {
        if (hasEnoughPow(pow) == false)
        {
            return false;
        }
        else
        {
            // Spending zero succeeds without starting the timer.
            if (pow == 0)
            {
                return true;
            }
            //启动倒计时
            if (isCountDown == false)
            {
                // The timer starts only if idle, so spending while already refilling keeps the
                // progress toward the next point.
                isCountDown = true;
                //启动倒计时
                startTime = DateTime.Now;
                countDown = EnergyRecoveryStep;
            }
            // Runs after the timer starts. If the count is still at or above the cap, for example
            // 25 from props minus 3 giving 22, the setter turns the timer back off.
            curPow -= pow;
            return true;
        }
    }

    /// <summary>
    /// 检测体力是否足够
    /// </summary>
    public bool hasEnoughPow(int pow)
    {
        return curPow >= pow;
    }

    /// <summary>
    /// 保存当前系统时间
    /// </summary>
    public void SaveCurTime()
    {
        // Restarts the timer from now and saves it, discarding any partial progress toward the
        // next point.
        startTime = DateTime.Now;
    }
    #endregion

}
