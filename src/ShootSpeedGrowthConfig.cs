/*
 * Defines a shoot speed growth row and a config that parses such rows into a serialized list and
 * looks them up by index. reset fills _infos, and initDict copies the rows into a dictionary keyed
 * by index. GetInfo builds that dictionary on first use and returns null for an unknown index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShootSpeedGrowthInfo
{
    public int index;
    public float shootSpeed;
    public int percent;
    public int spend;
    /// <summary>
    /// Columns are index, shootSpeed, percent and spend. Only shootSpeed is a float, parsed with
    /// the current culture's format, so a decimal separator that does not match the culture fails
    /// or misreads.
    /// </summary>
    public static ShootSpeedGrowthInfo Parse(List<string> list)
    {
        return new ShootSpeedGrowthInfo()
        {
            index = int.Parse(list[0]),
            shootSpeed = float.Parse(list[1]),
            percent = int.Parse(list[2]),
            spend = int.Parse(list[3]),
        };
    }

}
public class ShootSpeedGrowthConfig : AbstractConfig
{
    private Dictionary<int, ShootSpeedGrowthInfo> _dic;
    [SerializeField]
    private List<ShootSpeedGrowthInfo> _infos;

    public override void reset(List<List<string>> data)
    {
        if (this._infos == null)
        {
            this._infos = new List<ShootSpeedGrowthInfo>();
        }
        else
        {
            this._infos.Clear();
        }
        foreach (var cell in data)
        {
            this._infos.Add(ShootSpeedGrowthInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, ShootSpeedGrowthInfo>();
        }
        else
        {
            this._dic.Clear();
        }

        foreach (var item in this._infos)
        {
            // The last row wins when two rows share an index.
            this._dic[item.index] = item;
        }
    }

    public ShootSpeedGrowthInfo GetInfo(int index)
    {
        ShootSpeedGrowthInfo info = null;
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
