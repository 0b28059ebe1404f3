using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Task progress and the once-only guide flags, kept in PlayerPrefs. Tasks come from the task
/// config with indexes 1 to its count; a task is done when its progress reaches taskNumber.
/// </summary>
public class TaskMgr
{
    private static TaskMgr _instance;
    public static TaskMgr Instance {
        get
        {
            if (_instance == null)
            {
                _instance = new TaskMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Progress is stored as "index,num;" pairs. Changing a key drops what it saved.
    /// </summary>
    private readonly string Key_TaskProgress = "Key_RunAndShooting_TaskProgress";
    private readonly string Key_GuideNumber = "Key_RunAndShooting_GuideNumber";
    private readonly string Key_GuideNumberGun = "Key_RunAndShooting_GuideNumberGun";
    private readonly string Key_GuideNumberMap = "Key_RunAndShooting_GuideNumberMap";

    private TaskConfig _taskConfig;
    private Dictionary<int, int> _dicProgress = new Dictionary<int, int>(); //任务索引 -> 进度
    private int _guideNumber;
    private int _guideNumberGun;
    private int _guideNumberMap;

    /// <summary>
    /// 加载任务进度与引导标记. Needs Launch's config holder.
    /// </summary>
    public void LoadingData()
    {
        _taskConfig = Launch.Instance.ScriptableObjectAssetsCtr.taskConfig;
        _dicProgress.Clear();
        string data = PlayerPrefs.GetString(Key_TaskProgress, string.Empty);
        foreach (var v in data.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string[] info = v.Split(',');
            if (info.Length >= 2)
            {
                _dicProgress[int.Parse(info[0])] = int.Parse(info[1]);
            }
        }
        _guideNumber = PlayerPrefs.GetInt(Key_GuideNumber, 0);
        _guideNumberGun = PlayerPrefs.GetInt(Key_GuideNumberGun, 0);
        _guideNumberMap = PlayerPrefs.GetInt(Key_GuideNumberMap, 0);
    }

    /// <summary>
    /// 地图引导. Above 0 once shown.
    /// </summary>
    public int GuideNumber
    {
        get { return _guideNumber; }
        set { _guideNumber = value; PlayerPrefs.SetInt(Key_GuideNumber, value); }
    }

    /// <summary>
    /// 枪支升级引导. Above 0 once shown.
    /// </summary>
    public int GuideNumberGun
    {
        get { return _guideNumberGun; }
        set { _guideNumberGun = value; PlayerPrefs.SetInt(Key_GuideNumberGun, value); }
    }

    /// <summary>
    /// 地图按钮引导. Above 0 once shown.
    /// </summary>
    public int GuideNumberMap
    {
        get { return _guideNumberMap; }
        set { _guideNumberMap = value; PlayerPrefs.SetInt(Key_GuideNumberMap, value); }
    }

    /// <summary>
    /// 更新任务进度: adds num to the task, stopping at its taskNumber. An unknown index is ignored.
    /// </summary>
    public void UpdateTask(int index, int num)
    {
        TaskInfo info = _taskConfig == null ? null : _taskConfig.GetInfo(index);
        if (info == null)
        {
            return;
        }
        int cur;
        _dicProgress.TryGetValue(index, out cur);
        _dicProgress[index] = Mathf.Min(cur + num, info.taskNumber);
        string data = string.Empty;
        foreach (var v in _dicProgress)
        {
            data += string.Format("{0},{1};", v.Key, v.Value);
        }
        PlayerPrefs.SetString(Key_TaskProgress, data);
    }

    /// <summary>
    /// Adds 1 to every task of this type.
    /// </summary>
    public void UpdateTask(TaskType taskType)
    {
        int count = _taskConfig == null ? 0 : _taskConfig.GetCount();
        for (int i = 0; i < count; i++)
        {
            TaskInfo info = _taskConfig.GetInfo(i + 1);
            if (info != null && info.taskType == taskType)
            {
                UpdateTask(info.index, 1);
            }
        }
    }

    /// <summary>
    /// 是否有完成的任务
    /// </summary>
    public bool GetCurTaskStatue()
    {
        foreach (var v in _dicProgress)
        {
            TaskInfo info = _taskConfig == null ? null : _taskConfig.GetInfo(v.Key);
            if (info != null && v.Value >= info.taskNumber)
            {
                return true;
            }
        }
        return false;
    }
}
