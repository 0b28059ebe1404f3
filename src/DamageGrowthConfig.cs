/*
 * Defines a damage growth row of four integer columns and a config that parses such rows into a
 * serialized list and looks them up by index. reset fills the list, and initDict copies it into a
 * dictionary keyed by index. GetInfo returns the matching row or null, and builds the dictionary
 * first if it has not been built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DamageGrowthInfo
{
    public int index;
    public int damage;
    public int percent;
    public int spend;
    /// <summary>
    /// Expects at least four columns in the order index, damage, percent, spend. int.Parse throws
    /// on text that is not an integer, and a shorter row throws when it is indexed.
    /// </summary>
    public static DamageGrowthInfo Parse(List<string> list)
    {
        return new DamageGrowthInfo()
        {
            index = int.Parse(list[0]),
            damage = int.Parse(list[1]),
            percent = int.Parse(list[2]),
            spend = int.Parse(list[3]),
        };
    }

}
public class DamageGrowthConfig : AbstractConfig
{
    private Dictionary<int, DamageGrowthInfo> _dic;
    [SerializeField]
    private List<DamageGrowthInfo> _infos;

    public override void reset(List<List<string>> data)
    {
        if (this._infos == null)
        {
            this._infos = new List<DamageGrowthInfo>();
        }
        else
        {
            this._infos.Clear();
        }
        foreach (var cell in data)
        {
            this._infos.Add(DamageGrowthInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, DamageGrowthInfo>();
        }
        else
        {
            this._dic.Clear();
        }

        foreach (var item in this._infos)
        {
            // A repeated index keeps only the last row with that index.
            this._dic[item.index] = item;
        }
    }

    public DamageGrowthInfo GetInfo(int index)
    {
        DamageGrowthInfo info = null;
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
