/*
 * Holds level progress in a lazily created singleton: the current level and the highest level
 * reached, each saved to PlayerPrefs when it changes, plus a play flag and a start callback.
 * LoadingData must run first to set both values. AddCurLevel then advances progress only while the
 * player is at or past the highest level.
 */
using UnityEngine;

public class GameMgr
{
    private static GameMgr _instance;
    public static GameMgr Instance {
        get
        {
            if (_instance == null)
            {
                _instance = new GameMgr();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public bool isPlaying = false;
    #region 关卡
    private readonly string Key_curLevel = "Key_curLevel";
    private readonly string Key_RunAndShooting_HeightestLevel = "Key_RunAndShooting_HeightestLevel";
    private int _curLevel; //当前进度
    private int _heightestLevel; //历史最高进度
    #endregion

    /// <summary>
    /// 开始游戏回调
    /// </summary>
    public System.Action onStartGame;
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartPlayerGame() {
        isPlaying = true;
        // With no subscribers, starting only sets isPlaying.
        if (onStartGame!= null)
        {
            onStartGame();
        }
    }

    public int CurLevel
    {
        get { return _curLevel; }
    }

    public int HeightestLevel
    {
        get { return _heightestLevel; }
    }

    /// <summary>
    /// 返回玩家关卡信息
    /// </summary>
    public int ReturnInfoId()
    {
        return _curLevel;
    }

    /// <summary>
    /// 更新玩家关卡进度
    /// </summary>
    public void AddCurLevel()
    {
        // Replaying an earlier level advances nothing: with current 3 and highest 5 the method
        // returns at once.
        if (_curLevel < _heightestLevel) return;
        _curLevel++;
        PlayerPrefs.SetInt(Key_curLevel, _curLevel);
        // The guard leaves current at or above highest, so past it this branch runs every time.
        // For example, current 5 and highest 5 both become 6, both are saved, and the progress
        // statistic is sent.
        if (_curLevel > _heightestLevel)
        {
            _heightestLevel = _curLevel;
            PlayerPrefs.SetInt(Key_RunAndShooting_HeightestLevel, _heightestLevel);
            SDKControl.Instance.DoStatistics(4, "关卡进度");
        }
    }

    /// <summary>
    /// 加载玩家关卡数据
    /// </summary>
    public void LoadingData(int index,bool isOpenTest = false) {
        // Test mode takes the highest level from the passed index and reads nothing from
        // PlayerPrefs.
        if (isOpenTest)
        {
            // 测试模式下默认curlevel 等于 maxlevel
            _heightestLevel = index;
        }
        else
        {
            _heightestLevel = PlayerPrefs.GetInt(Key_RunAndShooting_HeightestLevel, 0);
        }
       
        // The saved Key_curLevel value is not read; the current level restarts at the highest.
        _curLevel = _heightestLevel;
    }

    #region 关卡处理
    /// <summary>
    /// 设置当前关卡
    /// </summary>
    public void SetCurLevel(int level)
    {
        _curLevel = level;
        PlayerPrefs.SetInt(Key_curLevel, _curLevel);
    }

    /// <summary>
    /// 判断当前关卡是否通关
    /// </summary>
    /// <returns></returns>
    public bool JudgePassCurLevel()
    {
        // True only when current is at or past the highest level. Current 4 with highest 5 returns
        // false.
        return _heightestLevel <= _curLevel ? true : false;
    }
    #endregion
}
