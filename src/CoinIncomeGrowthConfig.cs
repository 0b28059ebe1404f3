/*
 * Keeps coin income growth rows: reset parses each string row through CoinIncomeGrowthInfo.Parse
 * into the serialized _infos list, and initDict copies that list into a dictionary keyed by index.
 * GetInfo returns the row with that index, or null when there is none, and builds the dictionary
 * on its first call if it is still null.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinIncomeGrowthConfig : AbstractConfig
{
    /// <summary>
    /// Not serialized and built only from _infos, so after a later reset it still holds the old
    /// rows until initDict runs again.
    /// </summary>
    private Dictionary<int, CoinIncomeGrowthInfo> _dic;
    [SerializeField]
    private List<CoinIncomeGrowthInfo> _infos;

    public override void reset(List<List<string>> data)
    {
        if (this._infos == null)
        {
            this._infos = new List<CoinIncomeGrowthInfo>();
        }
        else
        {
            this._infos.Clear();
        }
        foreach (var cell in data)
        {
            this._infos.Add(CoinIncomeGrowthInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, CoinIncomeGrowthInfo>();
        }
        else
        {
            this._dic.Clear();
        }

        foreach (var item in this._infos)
        {
            // When two rows share an index, the later row replaces the earlier one.
            this._dic[item.index] = item;
        }
    }

    public CoinIncomeGrowthInfo GetInfo(int index)
    {
        CoinIncomeGrowthInfo info = null;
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
