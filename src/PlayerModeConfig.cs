/*
 * Defines a player mode row and a config that parses such rows into a serialized list and serves
 * them by index. reset fills _infos, and initDict copies the rows into a dictionary keyed by
 * index. GetInfo and GetCount build that dictionary on first use. GetInfo returns null for an
 * index that is not present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerModeInfo
{
    public int index;
    public SkinBaseItem.GetSkinType getSkinType;
    public string modeName;
    public string desc;
    public int passLevel;
    public int pay;
    /// <summary>
    /// Reads six columns: index, column 1 cast to SkinBaseItem.GetSkinType, mode name, description,
    /// pass level and pay. Any row shorter than six columns throws.
    /// </summary>
    public static PlayerModeInfo Parse(List<string> list)
    {
        return new PlayerModeInfo()
        {
            index = int.Parse(list[0]),
            getSkinType = (SkinBaseItem.GetSkinType)int.Parse(list[1]),
            modeName = list[2],
            desc = list[3],
            passLevel = int.Parse(list[4]),
            pay = int.Parse(list[5]),
        };
    }

}
public class PlayerModeConfig : AbstractConfig
{
    private Dictionary<int, PlayerModeInfo> _dic;
    [SerializeField]
    private List<PlayerModeInfo> _infos;

    public override void reset(List<List<string>> data)
    {
        if (this._infos == null)
        {
            this._infos = new List<PlayerModeInfo>();
        }
        else
        {
            this._infos.Clear();
        }
        foreach (var cell in data)
        {
            this._infos.Add(PlayerModeInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, PlayerModeInfo>();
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

    public PlayerModeInfo GetInfo(int index)
    {
        PlayerModeInfo info = null;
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
    /// Counts distinct indices in the dictionary, not rows in _infos. Example: indices 1, 1 and 3
    /// give 2.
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
