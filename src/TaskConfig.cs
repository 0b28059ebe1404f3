/*
 * Defines a task row, with a type, a target number, an award type, an award amount and a message,
 * and a config that parses table rows into a serialized list and looks them up by index. reset
 * skips null rows. GetInfo builds the index dictionary on first use and returns null for an
 * unknown index. GetCount reads the list itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable] //序列化
public class TaskInfo
{
    public int index;                 //索引ID
    public TaskType taskType;                    //任务类型
    public int taskNumber;            //任务数值
    public AwardType awardType;                 //任务奖励类型
    public int awardNumber;           //奖励对应数量
    public string mes;//任务描述

    /// <summary>
    /// Works as a factory despite being an instance method: the object it is called on is ignored,
    /// and a new TaskInfo is built from columns 0 to 5.
    /// </summary>
    public TaskInfo Parse(List<string> list)
    {

        return new TaskInfo()
        {
            index = int.Parse(list[0]),
            taskType = (TaskType)int.Parse(list[1]),
            taskNumber = int.Parse(list[2]),
            awardType = (AwardType)int.Parse(list[3]),
            awardNumber = int.Parse(list[4]),
            mes = list[5],
        };
    }
}

public class TaskConfig : AbstractConfig
{
    [SerializeField]
    private List<TaskInfo> _list;              //数据集合
    private Dictionary<int, TaskInfo> _dic;

    public override void generalList()
    {

    }

    public override void initDict()           //初始化字典
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, TaskInfo>();
        }
        else
        {
            this._dic.Clear();
        }

        foreach (var item in this._list)
        {
            // When indices repeat, the last row overwrites earlier ones.
            this._dic[item.index] = item;  //将取出的Info按索引ID放入字典
        }
    }

    public override void reset(List<List<string>> data) //初始数据
    {
        if (this._list == null)
        {
            this._list = new List<TaskInfo>();
        }
        else
        {
            this._list.Clear();
        }

        foreach (var cell in data)            //循环取出表格list对象cell
        {
            if (cell != null)                //判断对象是否为空
            {
                TaskInfo info = new TaskInfo();
                this._list.Add(info.Parse(cell));  //将表格数据分割并塞入List
            }
        }
    }

    public TaskInfo GetInfo(int index)         //根据索引值返回对应数据
    {
        TaskInfo info = null;
        if (this._dic == null)
        {
            this.initDict();
        }

        if (this._dic.ContainsKey(index))
        {
            info = this._dic[index];
        }

        return info;
    }

    /// <summary>
    /// Reads _list directly, so it counts every non-null row, including repeated indices, and never
    /// builds the dictionary.
    /// </summary>
    public int GetCount()
    {
        return this._list.Count;
    }
}
