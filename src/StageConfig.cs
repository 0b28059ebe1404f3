/*
 * Parses stage rows into StageInfo objects and indexes them two ways: by stageId for all stages,
 * and by road type, in list order, for stages whose road type is not normal. reset fills the
 * serialized list, and initDict rebuilds both dictionaries together. The lookups build them on
 * first use. GetSpecialRoadInfo addresses the grouped stages by a position starting at 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage row with columns 0 to 11 in fixed order.
/// </summary>
[Serializable]
public class StageInfo
{
    public int stageId;

    public RoadType roadType = RoadType.normal;

    public MapType mapType = MapType.Map_1;

    public string roadName;

    public string desc;

    public int killNum;

    public int monsterHp;

    public List<int> bossAttactIds;

    public int killEnemyGold;

    public int passLevelGold;

    public List<int> bossAwardData;

    public int bossHp;

    public static StageInfo Parse(List<string> list)
    {
        StageInfo info = new StageInfo();
        info.stageId = int.Parse(list[0]);
        info.roadType = (RoadType)int.Parse(list[1]);
        info.roadName = list[2];
        info.desc = list[3];
        info.killNum = int.Parse(list[4]);
        info.monsterHp = int.Parse(list[5]);
        // Column 11 is read before columns 6 to 10, so a row needs all 12 columns or it throws
        // here.
        info.mapType = (MapType)int.Parse(list[11]);
        // The value -1 in column 6 means the stage has no boss attack ids, and bossAttactIds stays
        // null, so callers must handle that null.
        if (list[6] != "-1")
        {
            info.bossAttactIds = Common.ParseCommaString(list[6]);
        }

        info.killEnemyGold = int.Parse(list[7]);
        info.passLevelGold = int.Parse(list[8]);
        // Unlike column 6, column 9 has no -1 case and is always passed to
        // Common.ParseCommaString.
        info.bossAwardData = Common.ParseCommaString(list[9]);
        info.bossHp = int.Parse(list[10]);
        return info;
    }

}

public class StageConfig : AbstractConfig
{
    private Dictionary<int, StageInfo> _dic;
    /// <summary>
    /// Holds only non-normal stages, grouped by road type. Normal stages can be reached only
    /// through _dic.
    /// </summary>
    private Dictionary<RoadType, List<StageInfo>> _dicDailyRoad;

    [SerializeField]
    private List<StageInfo> _stageInfos;

    public override void reset(List<List<string>> data)
    {
        if (this._stageInfos == null)
        {
            this._stageInfos = new List<StageInfo>();
        }
        else
        {
            this._stageInfos.Clear();
        }
        foreach (var cell in data)
        {
            this._stageInfos.Add(StageInfo.Parse(cell));
        }
    }

    public override void generalList()
    {
    }

    public override void initDict()
    {
        if (this._dic == null)
        {
            this._dic = new Dictionary<int, StageInfo>();
            this._dicDailyRoad = new Dictionary<RoadType, List<StageInfo>>();
        }
        else
        {
            this._dic.Clear();
            this._dicDailyRoad.Clear();
        }

        foreach (var item in this._stageInfos)
        {
            this._dic[item.stageId] = item;
            // Stages are appended in list order, and that order fixes the positions used by
            // GetSpecialRoadInfo.
            if (item.roadType != RoadType.normal)
            {
                if (!this._dicDailyRoad.ContainsKey(item.roadType))
                {
                    this._dicDailyRoad[item.roadType] = new List<StageInfo>();
                }
                this._dicDailyRoad[item.roadType].Add(item);
            }
        }
    }

    public StageInfo GetInfo(int index)
    {
        StageInfo info = null;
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
    /// Example: if stages of one road type appear in the list as stage 12 and then stage 30, index
    /// 1 gives stage 12 and index 2 gives stage 30. Index 0, or one past the group's size, throws
    /// ArgumentOutOfRangeException. A road type with no stages returns null.
    /// </summary>
    public StageInfo GetSpecialRoadInfo(RoadType _type, int index)
    {
        StageInfo info = null;
        if (this._dicDailyRoad == null)
        {
            this.initDict();
        }

        if (this._dicDailyRoad.ContainsKey(_type))
        {
            info = this._dicDailyRoad[_type][index - 1];
        }

        return info;
    }

    public int GetNormalRoadNum()
    {
        int count = 0;
        Debug.LogError(count);
        if (this._dicDailyRoad == null)
        {
            this.initDict();
        }

        // Iterates _dic, so a repeated stageId counts once.
        foreach (StageInfo info in this._dic.Values)
        {
            if (info.roadType == RoadType.normal)
            {
                count += 1;
                Debug.LogError(count);
            }
        }

        return count;
    }

    /// <summary>
    /// Counts list rows, while GetNormalRoadNum counts dictionary entries, so a repeated stageId
    /// counts each time here but only once there.
    /// </summary>
    public int GetStageCount()
    {
        return this._stageInfos.Count;
    }
}
