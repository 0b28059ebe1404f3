/*
 * Defines a trail row and a config that parses such rows into a serialized list and serves them by
 * index. reset fills _infos, and initDict copies the rows into a dictionary keyed by index.
 * GetInfo and GetCount build that dictionary on first use. GetInfo returns null for an index that
 * is not present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TrailInfo
{
    public int index;
    public SkinBaseItem.GetSkinType getSkinType;
    public string trailName;
    public string desc;
    public int passLevel;
    public int pay;
    /// <summary>
    /// Reads six columns: index, column 1 cast to SkinBaseItem.GetSkinType, trail name,
    /// description, pass level and pay. Any row shorter than six columns throws.
    /// </summary>
    public static TrailInfo Parse(List<string> list)
    {
        return new TrailInfo()
        {
            index = int.Parse(list[0]),
            getSkinType = (SkinBaseItem.GetSkinType)int.Parse(list[1]),
            trailName = list[2],
            desc = list[3],
            passLevel = int.Parse(list[4]),
            pay = int.Parse(list[5]),
        };
    }

}
public class TrailConfig : AbstractConfig
{
    private Dictionary<int, TrailInfo> _dic;
    [SerializeField]
    private List<TrailInfo> _infos;

    public override void reset(List<List<string>> data)
    {
        if (this._infos == null)
        {
            this._infos = new List<TrailInfo>();
        }
        else
        {
            this._infos.Clear();
        }
        foreach (var cell in data)
        {
            this._infos.Add(TrailInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, TrailInfo>();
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

    public TrailInfo GetInfo(int index)
    {
        TrailInfo info = null;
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
    /// Counts distinct indices, not rows. Example: indices 2, 2 and 5 give 2.
    /// </summary>
    public int GetCount()
    {
        if (this._dic == null)
        {
            this.initDict();
        }

        return this._dic.Count;
    }
}
