/*
 * Defines an enemy row and a config that parses such rows into a serialized list and serves them
 * by index. reset fills _infos from string rows, and initDict keys them by index in a dictionary.
 * GetInfo builds that dictionary on first use and returns null for an unknown index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyInfo
{
    public int index;
    public EnemyType enemyTyoe;
    public string name;
    public string desc;
    /// <summary>
    /// Column 1 is cast to EnemyType with no range check, so any integer is accepted. Columns 2 and
    /// 3 are kept as raw text.
    /// </summary>
    public static EnemyInfo Parse(List<string> list)
    {
        return new EnemyInfo()
        {
            index = int.Parse(list[0]),
            enemyTyoe = (EnemyType)int.Parse(list[1]),
            name = list[2],
            desc = list[3]
        };
    }

}
public class EnemyConfig : AbstractConfig
{
    private Dictionary<int, EnemyInfo> _dic;
    [SerializeField]
    private List<EnemyInfo> _infos;

    public override void reset(List<List<string>> data)
    {
        if (this._infos == null)
        {
            this._infos = new List<EnemyInfo>();
        }
        else
        {
            this._infos.Clear();
        }
        foreach (var cell in data)
        {
            this._infos.Add(EnemyInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, EnemyInfo>();
        }
        else
        {
            this._dic.Clear();
        }

        foreach (var item in this._infos)
        {
            // For a repeated index, the later row overwrites the earlier one.
            this._dic[item.index] = item;
        }
    }

    public EnemyInfo GetInfo(int index)
    {
        EnemyInfo info = null;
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
}
