/*
 * Describes a gun row and its damage pair, and keeps parsed gun rows in a serialized list with a
 * dictionary lookup by index. reset parses each string row through GunInfo.Parse, and initDict
 * keys the rows by index. GetInfo and GetCount both build that dictionary on first use when it is
 * null. GetCount counts distinct indices, so rows that repeat an index count once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HurtClass
{
    public int initial;
    public int heighest;

    public HurtClass(int i, int h)
    {
        this.initial = i;
        this.heighest = h;
    }
}
[Serializable]
public class GunInfo
{
    public int index;
    public GunGradeType gradeType;
    public SkinBaseItem.GetSkinType getSkinType;
    public int shootSpeed;
    public HurtClass hurt;
    public int pay;
    public int levelUpPay;
    public float levelUpPercent;
    public int passLevel;

    public string gunName;
    public string bulletName;
    public string hitEffectName;
    public string dieEffectName;
    public string desc;
    public float instanceShoot;

    /// <summary>
    /// Reads 15 columns, 0 to 14, in fixed order. The float columns 7 and 14 are parsed with the
    /// current culture's number format.
    /// </summary>
    public static GunInfo Parse(List<string> list)
    {
        GunInfo info = new GunInfo();
        info.index = int.Parse(list[0]);
        info.gradeType = (GunGradeType)int.Parse(list[1]);
        info.getSkinType = (SkinBaseItem.GetSkinType)int.Parse(list[2]);
        info.shootSpeed = int.Parse(list[3]);

        // The list from Common.ParseCommaString needs at least two entries, and any entries beyond
        // the second are ignored.
        List<int> hurt = Common.ParseCommaString(list[4]);
        info.hurt = new HurtClass(hurt[0], hurt[1]);

        info.pay = int.Parse(list[5]);
        info.levelUpPay = int.Parse(list[6]);
        info.levelUpPercent = float.Parse(list[7]);
        info.passLevel = int.Parse(list[8]);

        info.gunName = list[9];
        info.bulletName = list[10];
        info.hitEffectName = list[11];
        info.dieEffectName = list[12];
        info.desc = list[13];
        info.instanceShoot = float.Parse(list[14]);

        return info;
    }

}

public class GunConfig : AbstractConfig
{
    private Dictionary<int, GunInfo> _dic;
    [SerializeField]
    private List<GunInfo> _infos;

    public override void reset(List<List<string>> data)
    {
        if (this._infos == null)
        {
            this._infos = new List<GunInfo>();
        }
        else
        {
            this._infos.Clear();
        }
        foreach (var cell in data)
        {
            this._infos.Add(GunInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, GunInfo>();
        }
        else
        {
            this._dic.Clear();
        }

        foreach (var item in this._infos)
        {
            this._dic[item.index] = item;
        }
    }

    public GunInfo GetInfo(int index)
    {
        GunInfo info = null;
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
    /// Example: rows with indices 1, 2 and 2 give a count of 2.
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
