/*
 * Defines a sign-in reward row of index, award type and amount, and a config that parses table
 * rows into a serialized list and looks them up by index. reset skips null rows. GetInfo builds
 * the index dictionary on first use, while GetCount reads the list directly, so there repeated
 * indices are counted each time they appear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable] //序列化
public class SignInInfo
{

    public int index; //索引ID
    public AwardType awardType;//签到奖励类型 
    public int number;//奖品对应数量

    /// <summary>
    /// An instance method that ignores the object it is called on and returns a new SignInInfo. For
    /// this reason reset creates a throwaway object first.
    /// </summary>
    public SignInInfo Parse(List<string> list)
    {
        return new SignInInfo()
        {
            index = int.Parse(list[0]),
            awardType = (AwardType)int.Parse(list[1]),
            number = int.Parse(list[2]),
        };
    }
}

public class SignInConfig : AbstractConfig
{
    [SerializeField]
    private List<SignInInfo> _list;
    private Dictionary<int, SignInInfo> _dic;

    public override void generalList()
    {

    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, SignInInfo>();
        }
        else
        {
            this._dic.Clear();
        }

        foreach (var item in this._list)
        {
            // A later row with the same index replaces the earlier one in the lookup.
            this._dic[item.index] = item;
        }
    }

    public override void reset(List<List<string>> data)
    {
        if (this._list == null)
        {
            this._list = new List<SignInInfo>();
        }
        else
        {
            this._list.Clear();
        }

        foreach (var cell in data)
        {
            if (cell != null)
            {
                SignInInfo info = new SignInInfo();
                this._list.Add(info.Parse(cell));
            }
        }
    }

    public SignInInfo GetInfo(int index)
    {
        SignInInfo info = null;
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

    public int GetCount()
    {
        return this._list.Count;
    }
}
