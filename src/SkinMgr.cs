/*
 * Keeps the player's owned character, gun and trail skins, the selected one of each, gun levels
 * and a seen flag per new unlock, all saved in PlayerPrefs. It is a lazily created singleton whose
 * constructor pulls three config assets from Launch.Instance. LoadSkinStatus must run before the
 * other calls, because it creates the dictionaries they read. Each category is saved as a string
 * such as "3:1, 1;3, 2;", with the selected index before the colon and then key, level pairs. The
 * Save methods write that string and ParseSkinByString reads it back. Add methods grant and
 * select, Switch methods only select, and each change rebuilds the combined SkinDataId.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinMgr
{
    private static SkinMgr _instance;
    public static SkinMgr Instance {
        get {
            // Created on first access, and the constructor dereferences Launch.Instance and its
            // asset holder, so both must exist by then.
            if (_instance == null)
            {
                _instance = new SkinMgr();
            }
            return _instance;
        }
    }
    #region 新解锁皮肤is not inspect？

    /// <summary>
    /// PlayerPrefs key of the new-unlock record, saved as "key,value;" pairs where value 0 means
    /// not yet inspected and 1 means inspected.
    /// </summary>
    private static readonly string Key_RunAnndShooting_FirstUnLock = "Key_RunAnndShooting_FirstUnLock";//第一次用得到

    #endregion

    #region Field

    /// <summary>
    /// Owned skins per category, with the skin index as key and its level as value. New entries
    /// start at 1, and only gun levels are raised later, by GunLevelUp. All three stay null until
    /// LoadSkinStatus.
    /// </summary>
    public Dictionary<int, int> dicPlayerMode;
    public Dictionary<int, int> dicGunMode;
    public Dictionary<int, int> dicTrail;

    private PlayerModeConfig _playerModeConfig;
    private GunConfig _gunConfig;
    private TrailConfig _trailConfig;

    /// <summary>
    /// Skin index to inspected flag (0 new, 1 seen). It is null until LoadSkinStatus, so
    /// AddNewUnlock, isNotInspect and InspectGun need that call first.
    /// </summary>
    private Dictionary<int, int> unlockDic;

    private readonly string Key_Skin_PlayerMode_Status = "Key_Skin_PlayerMode_Status";
    private readonly string Key_Skin_GunMode_Status = "Key_Skin_GunMode_Status";
    private readonly string Key_Skin_Trail_Status = "Key_Skin_Trail_Status";

    /// <summary>
    /// Overwritten by the number before the colon in each saved string. The trial methods change
    /// them without saving, and the next ParseData undoes that.
    /// </summary>
    private int _curPlayerModeIndex = 1; //当前角色皮肤索引
    private int _curGunModeIndex = 1; //当前枪的皮肤索引
    private int _curTrailIndex = 1; //当前枪口的特效

    private SkinDataId _curSkinDataID = new SkinDataId(1, 1, 1); //当前皮肤Id

    #endregion

    #region Property

    private SkinMgr()
    {
        _playerModeConfig = Launch.Instance.ScriptableObjectAssetsCtr.playerModeConfig;
        _gunConfig = Launch.Instance.ScriptableObjectAssetsCtr.gunConfig;
        _trailConfig = Launch.Instance.ScriptableObjectAssetsCtr.trailConfig;
    }

    public int GetPlayerModeIndex { get { return _curPlayerModeIndex; } }
    public int GetGunModeIndex { get { return _curGunModeIndex; } }
    public int GetTrailIndex { get { return _curTrailIndex; } }
    #endregion

    #region Public
	/// <summary>
    /// 获得皮肤状态
    /// </summary>
    public void LoadSkinStatus()
    {
        // Fresh dictionaries on each call, so calling again drops unsaved in-memory changes and
        // reloads only what was saved.
        dicPlayerMode = new Dictionary<int, int>();
        dicGunMode = new Dictionary<int, int>();
        dicTrail = new Dictionary<int, int>();
        ParseData();
        unlockDic = new Dictionary<int, int>();
        string data = PlayerPrefs.GetString(SkinMgr.Key_RunAnndShooting_FirstUnLock, string.Empty);
        ParseDataByString(data, ref unlockDic);
    }
        
    /// <summary>
    /// Because checkExist is true, running this again on filled dictionaries adds only missing keys
    /// and keeps existing levels. The selected indices are still reset to the saved ones.
    /// </summary>
    private void ParseData()
    {
        // With nothing saved, the default "1:1,1" selects index 1 and owns index 1 at level 1.
        string keyPlayer = PlayerPrefs.GetString(Key_Skin_PlayerMode_Status, "1:1,1");
        ParseSkinByString(keyPlayer, ref this.dicPlayerMode, ref _curPlayerModeIndex, true);

        string keyGun = PlayerPrefs.GetString(Key_Skin_GunMode_Status, "1:1,1");
        ParseSkinByString(keyGun, ref this.dicGunMode, ref _curGunModeIndex, true);

        string keyTrail = PlayerPrefs.GetString(Key_Skin_Trail_Status, "1:1,1");
        ParseSkinByString(keyTrail, ref this.dicTrail, ref _curTrailIndex, true);

        _curSkinDataID = new SkinDataId(_curPlayerModeIndex, _curGunModeIndex, _curTrailIndex);
    }
    public SkinDataId GetCurSkinDataID { get { return _curSkinDataID; } }

    public void UnlockAllSkin()
    {
        // Walks config positions 1..count and keys ownership by each entry's own index. Each
        // missing skin goes through the Add method, which also selects and saves it and reports
        // one task step.
        for (int i = 0; i != GetPlayerModeCount(); ++i)
        {
            int index = GetPlayModeInfo(i + 1).index;
            if (!dicPlayerMode.ContainsKey(index))
            {
                AddPlayerMode(index);
            }
        }
        for (int i = 0; i != GetGunCount(); ++i)
        {
            int index = GetGunInfo(i + 1).index;
            if (!dicGunMode.ContainsKey(index))
            {
                AddGunMode(index);
            }
        }
        for (int i = 0; i != GetTrailCount(); ++i)
        {
            int index = GetTrailingInfo(i + 1).index;
            if (!dicTrail.ContainsKey(index))
            {
                AddTrail(index);
            }
        }
        // These fixed indices set the final selection. SwitchSkin ignores an index the config
        // lacks, and then the last added skin stays selected.
        SwitchSkin(7, SkinBaseItem.SkinType.PlayBody);
        SwitchSkin(8, SkinBaseItem.SkinType.Gun);
        SwitchSkin(2, SkinBaseItem.SkinType.Trailing);
    }
    #endregion

    #region Player Mode
	/// <summary>
	/// Grants and selects. The Add method ignores an index missing from the config, and an unknown
	/// type changes nothing, though the SkinDataId is still rebuilt.
	/// </summary>
	public void AddSkin(int index, SkinBaseItem.SkinType _skinType)
    {
        switch (_skinType)
        {
            case SkinBaseItem.SkinType.PlayBody:
                AddPlayerMode(index);
                break;
            case SkinBaseItem.SkinType.Gun:
                AddGunMode(index);
                break;
            case SkinBaseItem.SkinType.Trailing:
                AddTrail(index);
                break;
            default:
                break;
        }
        _curSkinDataID = new SkinDataId(_curPlayerModeIndex, _curGunModeIndex, _curTrailIndex);
    }
	
    /// <summary>
    /// Selects by config existence only, without an ownership check. Use JudgeSkinSwitch first if
    /// only owned skins may be chosen.
    /// </summary>
    public void SwitchSkin(int _index, SkinBaseItem.SkinType _skinType)
    {
        switch (_skinType)
        {
            case SkinBaseItem.SkinType.PlayBody:
                SwitchPlayerMode(_index);
                break;
            case SkinBaseItem.SkinType.Gun:
                SwitchGunMode(_index);
                break;
            case SkinBaseItem.SkinType.Trailing:
                SwitchTrail(_index);
                break;
            default:
                break;
        }
        _curSkinDataID = new SkinDataId(_curPlayerModeIndex, _curGunModeIndex, _curTrailIndex);
    }

    /// <summary>
    /// Ownership test: true when the index is a key of that category's dictionary, and false for
    /// any other type.
    /// </summary>
    public bool JudgeSkinSwitch(int index, SkinBaseItem.SkinType _skinType)
    {
        switch(_skinType)
        {
            case  SkinBaseItem.SkinType.PlayBody:
                return JudgePlayerModeSwitch(index);
            case  SkinBaseItem.SkinType.Gun:
                return JudgeGunSwitch (index);	
            case   SkinBaseItem.SkinType.Trailing:
                return JudgeTrailSwitch (index);
            default:
                return false;
        }
    }
	// 接受老板皮肤
  public void OnTrailBossSuit(SkinDataId dataId)
  {
      // 试穿结束 让试穿变成使用
      _curSkinDataID = dataId;
      // Not saved, so the next ParseData or ReturnSkinDataId restores the saved selection.
      _curPlayerModeIndex = dataId.playBodyID;
      _curGunModeIndex    = dataId.gunID;
      _curTrailIndex      = dataId.trailingID;
  }

    /// <summary>
    /// Trial of a gun: the selection and SkinDataId change in memory only, so ReturnSkinDataId
    /// reverts them.
    /// </summary>
    public void OnTrailGunSkin(int index)
    {
        _curGunModeIndex = index;
        _curSkinDataID = new SkinDataId(_curPlayerModeIndex, _curGunModeIndex, _curTrailIndex);
    }

    /// <summary>
    /// Drops any trial selection by re-reading the saved strings. The owned dictionaries keep their
    /// current entries.
    /// </summary>
    public void ReturnSkinDataId()
    {
        ParseData();
    }

    /// <summary>
    /// Does nothing for an index the config lacks. Otherwise it adds the skin at level 1 if new,
    /// counting one task step, and always selects and saves, so re-adding an owned skin acts as a
    /// switch.
    /// </summary>
    private void AddPlayerMode(int _index)
    {
        if (GetPlayModeInfo(_index) == null)
            return;

        bool isHave = dicPlayerMode.ContainsKey(_index);
        if (!isHave)
        {
            dicPlayerMode.Add(_index, 1);
            TaskMgr.Instance.UpdateTask(4, 1);
        }

        _curPlayerModeIndex = _index;  //自动切换
        SavePlayerModeStatus();
    }
    private void SavePlayerModeStatus()
    {
        // Writes "current:" and then "key, value;" per entry. For example, current 3 with {1:1,
        // 3:1} gives "3:1, 1;3, 1;". int.Parse accepts the space after the comma when the string
        // is read back.
        string temp = string.Format("{0}:", _curPlayerModeIndex);
        foreach (var v in dicPlayerMode)
        {
            temp += string.Format("{0}, {1};", v.Key, v.Value);
        }
        PlayerPrefs.SetString(Key_Skin_PlayerMode_Status, temp);
    }
    private void SwitchPlayerMode(int _index)
    {
        if (GetPlayModeInfo(_index) == null)
            return;

        _curPlayerModeIndex = _index;
        SavePlayerModeStatus();
    }
    private bool JudgePlayerModeSwitch(int _index)
    {
        if (!dicPlayerMode.ContainsKey(_index))
        {
            return false;
        }
        else
            return true;
    }
    /// <summary>
    /// Lists unowned character skins whose getSkinType matches. Each config position 1..count is
    /// dereferenced, so every position needs an entry.
    /// </summary>
    public List<int> GetNotUnlockPlayMode(SkinBaseItem.GetSkinType getskinType)
    {
        List<int> notUnlockPlayModeIndex = new List<int>();
        for (int i = 0; i != GetPlayerModeCount(); ++i)
        {
            PlayerModeInfo playModeInfo = GetPlayModeInfo(i + 1);
            if (playModeInfo.getSkinType != getskinType)
                continue;
            if (!dicPlayerMode.ContainsKey(playModeInfo.index))
            {
                if (playModeInfo.index == 18) //成就皮肤暂时不弹出
                    continue;
                notUnlockPlayModeIndex.Add(playModeInfo.index);
            }
        }
        return notUnlockPlayModeIndex;
    }
    #endregion
	
	#region Gun
	private void AddGunMode(int _index)
    {
        if (GetGunInfo(_index) == null)
            return;

        bool isHave= dicGunMode.ContainsKey(_index);
        if (!isHave)
        {
            dicGunMode.Add(_index, 1);
            TaskMgr.Instance.UpdateTask(4, 1);
        }

        _curGunModeIndex = _index;
        SaveGunModeStatus();
    }
    private void SaveGunModeStatus()
    {
        string temp = string.Format("{0}:", _curGunModeIndex);
        foreach (var v in dicGunMode)
        {
            temp += string.Format("{0}, {1};", v.Key, v.Value);
        }
        PlayerPrefs.SetString(Key_Skin_GunMode_Status, temp);
    }
    private void SwitchGunMode(int _index)
    {
        if (GetGunInfo(_index) == null)
            return;

        _curGunModeIndex = _index;

        SaveGunModeStatus();
    }
    /// <summary>
    /// Same walk for guns, with no type filter and no excluded index.
    /// </summary>
    public List<int> GetNotUnlockGun()
    {
        List<int> notUnlockPlayModeIndex = new List<int>();
        for (int i = 0; i != GetGunCount(); ++i)
        {
            GunInfo gunInfo = GetGunInfo(i + 1);
            if (!dicGunMode.ContainsKey(gunInfo.index))
            {
                notUnlockPlayModeIndex.Add(gunInfo.index);
            }
        }
        return notUnlockPlayModeIndex;
    }


    /// <summary>
    /// Returns an empty list instead of failing when called before LoadSkinStatus.
    /// </summary>
    public List<int> GetUnLockGun()
    {
        List<int> tempList = new List<int>();

        if (dicGunMode != null)
        {
            foreach (KeyValuePair<int, int> tempItem in dicGunMode)
            {
                tempList.Add(tempItem.Key);
            }
        }

        return tempList;
    }

    /// <summary>
    /// Finds the highest owned gun index below 8 (at least 1) and returns the next one. isHave says
    /// whether that next gun is configured, unowned and below 8. For example, owned {1, 2, 5} gives
    /// 6, with isHave true if gun 6 is configured and unowned. Owned {1, 7} gives 8 with isHave
    /// false.
    /// </summary>
    public int GetHeighGunIndex(ref bool isHave)
    {
        int result = 1;

        if (dicGunMode == null)
        {
            // With no loaded data the answer is 1 and isHave is false.
            isHave = false;

            return result;
        }

        foreach (KeyValuePair<int, int> tempItem in dicGunMode)
        {
            if (tempItem.Key > result && tempItem.Key < 8)
            {
                result = tempItem.Key;
            }
        }

        if (GetGunInfo(result + 1) != null && !dicGunMode.ContainsKey(result + 1) && result + 1 < 8)
        {
            isHave = true;
        }
        else
        {
            isHave = false;
        }

        return result + 1;
    }

    /// <summary>
    /// Only owned guns level up. The stored value rises by upNum and is saved without being
    /// compared to maxLevel here.
    /// </summary>
    public void GunLevelUp(int indexId, int upNum = 1)
    {
        if (!JudgeGunSwitch(indexId))
            return;
            
        dicGunMode[indexId] += upNum;

        SaveGunModeStatus();
    }
    /// <summary>
    /// Unowned guns report level 1.
    /// </summary>
    private int GetGunLevel(int indexId)
    {
        int curLevel = 1;
        if (JudgeGunSwitch(indexId))
            curLevel = dicGunMode[indexId];
        return curLevel;
    }
    public GunInfoStruct GetGunInfoStruct(int indexId)
    {
        GunInfo gunInfo = GetGunInfo(indexId);
        GunInfoStruct gunStruct = new GunInfoStruct();
        gunStruct.curLevel = GetGunLevel(indexId);
        gunStruct.maxLevel = Common.GetHeightestLevelNumber(gunInfo.gradeType);
        // Counts as full only once the level passes maxLevel, that is at maxLevel + 1.
        gunStruct.isFullLevel = gunStruct.curLevel > gunStruct.maxLevel;

        gunStruct.shootSpeed = gunInfo.shootSpeed;
        // Cost grows geometrically as levelUpPay × levelUpPercent^(level − 1), truncated. For
        // example, 100 and 1.5 at level 3 give 225.
        gunStruct.levelPay = (int)(gunInfo.levelUpPay * Mathf.Pow(gunInfo.levelUpPercent, gunStruct.curLevel - 1));
        gunStruct.heighestHurt = gunInfo.hurt.heighest;
        // Damage moves linearly from initial at level 1 to heighest at level maxLevel + 1. For
        // example, initial 10, heighest 50 and maxLevel 4 at level 3 give 10 + 40 × 2 / 4 = 30,
        // and the int cast truncates.
        gunStruct.curHurt = (int)(gunInfo.hurt.initial + (gunInfo.hurt.heighest - gunInfo.hurt.initial) * (gunStruct.curLevel - 1) / (float)gunStruct.maxLevel);
        gunStruct.instanceShoot = gunInfo.instanceShoot;

        gunStruct.payNumber = gunInfo.pay;
        gunStruct.passLevel = gunInfo.passLevel;

        return gunStruct;
    }

    public float GetInstanceShootSpeed()
    {
        // Uses the selected gun, including a trial selection from OnTrailGunSkin.
        GunInfo gunInfo = GetGunInfo(_curGunModeIndex);
        return gunInfo.instanceShoot;
    }
    public int GetCurHurt()
    {
        return GetGunInfoStruct(_curGunModeIndex).curHurt;
    }

    #endregion
    #region 首次解锁皮肤处理
    /// <summary>
    /// 添加一个新解锁
    /// </summary>
    public void AddNewUnlock(int index)
    {
        //先检查是否已经有了
        if (!unlockDic.ContainsKey(index))
        {
            // A new unlock starts uninspected (0). An existing entry keeps its flag, and the
            // record is saved either way.
            unlockDic.Add(index, 0);
        }
        SaveUnLockData();
    }
    /// <summary>
    /// 是否已经不是新解锁的了
    /// 如已经not new 返回true
    /// 否则返回false
    /// </summary>
    /// <param name="index"></param>
    public bool isNotInspect(int index)
    {
        // An index with no entry also returns false, so the result is true only for a stored 1.
        bool isbl = false;
        if (unlockDic.ContainsKey(index))
        {
            if (unlockDic[index] == 0)
            {
                isbl = false;
            }
            if (unlockDic[index] == 1)
            {
                isbl = true;
            }
        }
        return isbl;
    }
    /// <summary>
    /// 检视一把枪
    /// </summary>
    public void InspectGun(int index)
    {
        //存在并且是没检视的
        if (unlockDic.ContainsKey(index))
        {
            // Only indices recorded by AddNewUnlock can be marked. Any other index is ignored and
            // nothing is saved.
            unlockDic[index] = 1;
            SaveUnLockData();
        }
    }

    /// <summary>
    /// 保存新获得的数据
    /// </summary>
    private void SaveUnLockData()
    {
        //本地保存
        string data = string.Empty;
        foreach (var v in unlockDic)
        {
            // No space after the comma here. For example, {3:0, 5:1} gives "3,0;5,1;".
            data += string.Format("{0},{1};", v.Key, v.Value);
        }
        PlayerPrefs.SetString(Key_RunAnndShooting_FirstUnLock, data);
    }
    /// <summary>
    /// 解析得到新获得的数据
    /// </summary>
    private void ParseDataByString(string data, ref Dictionary<int, int> dic)
    {
        // Null or empty data leaves the dictionary as it is. Entries with fewer than two parts are
        // skipped, and a repeated key keeps its first value.
        if ((null == data) || (data.Length == 0))
            return;
        string[] infoList = data.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var v in infoList)
        {
            string[] info = v.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (info.Length >= 2)
            {
                int key = int.Parse(info[0]);
                int value = int.Parse(info[1]);
                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, value);
                }
            }
        }
    }
    #endregion
    #region Trail
    /// <summary>
    /// Gun ownership test, also used by GunLevelUp and GetGunLevel to guard the dictionary lookup.
    /// </summary>
    bool JudgeGunSwitch(int _index)
    {
        if (!dicGunMode.ContainsKey(_index))
        {
            return false;
        }
        else
            return true;
    }
    /// <summary>
    /// Same rules as AddPlayerMode: it ignores unconfigured indices, adds at level 1 with one task
    /// step, then selects and saves.
    /// </summary>
    private void AddTrail(int _index)
    {
        if (GetTrailingInfo(_index) == null)
            return;

        bool isHave= dicTrail.ContainsKey(_index);
        if (!isHave)
        {
            dicTrail.Add(_index, 1);
            TaskMgr.Instance.UpdateTask(4, 1);
        }
        _curTrailIndex = _index;
        SaveTrailStatus();
    }
    private void SaveTrailStatus()
    {
        // Same "current:key, value;" format as the other two categories.
        string temp = string.Format("{0}:", _curTrailIndex);
        foreach (var v in dicTrail)
        {
            temp += string.Format("{0}, {1};", v.Key, v.Value);
        }
        PlayerPrefs.SetString(Key_Skin_Trail_Status, temp);
    }
    private void SwitchTrail(int _index)
    {
        if (GetTrailingInfo(_index) == null)
            return;

        _curTrailIndex = _index;
        SaveTrailStatus();
    }
    private bool JudgeTrailSwitch(int _index)
    {
        if (!dicTrail.ContainsKey(_index))
        {
            return false;
        }
        else
            return true;
    }
    /// <summary>
    /// Same walk as GetNotUnlockPlayMode, with trail index 11 held back instead of 18.
    /// </summary>
    public List<int> GetNotUnlockTrailing(SkinBaseItem.GetSkinType getskinType)
    {
        List<int> notUnlockPlayModeIndex = new List<int>();
        for (int i = 0; i != GetTrailCount(); ++i)
        {
            TrailInfo trailInfo = GetTrailingInfo(i + 1);
            if (trailInfo.getSkinType != getskinType)
                continue;
            if (!dicTrail.ContainsKey(trailInfo.index))
            {
                if (trailInfo.index == 11) //成就皮肤暂时不弹出
                    continue;
                notUnlockPlayModeIndex.Add(trailInfo.index);
            }
        }
        return notUnlockPlayModeIndex;
    }
    #endregion
	
	#region Parse
	/// <summary>
	/// Splits on ':' first. With two or more parts, the first becomes curIndex and the second the
	/// list. With one part, the whole string is the list and curIndex is left unchanged. Each ';'
	/// entry needs two comma-separated numbers, so "2:1,1;2,3;" gives curIndex 2 and {1:1, 2:3}.
	/// With checkExist false, a repeated key makes Dictionary.Add throw.
	/// </summary>
	private void ParseSkinByString(string data, ref Dictionary<int, int> dic, ref int curIndex, bool checkExist)
    {
        if ((null == data) || (data.Length == 0))
            return;
        string[] infoTip = data.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        string infoStr = string.Empty;
        if (infoTip.Length >= 2)
        {
            curIndex = int.Parse(infoTip[0]);
            infoStr = infoTip[1];
        }
        else
            infoStr = infoTip[0];
        if (null == infoStr)
            return;
        string[] infoList = infoStr.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var v in infoList)
        {
            string[] info = v.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (info.Length >= 2)
            {
                int key = int.Parse(info[0]);
                int value = int.Parse(info[1]);
                if (!checkExist || !dic.ContainsKey(key))
                {
                    dic.Add(key, value);
                }
            }
        }
    }
    /// <summary>
    /// Number of configured skins for the type, or 0 for any other type.
    /// </summary>
    public int GetModeCount(SkinBaseItem.SkinType skinType)
    {
        int count = 0;
        switch (skinType)
        {
            case SkinBaseItem.SkinType.PlayBody:
                count = GetPlayerModeCount();
                break;
            case SkinBaseItem.SkinType.Gun:
                count = GetGunCount();
                break;
            case SkinBaseItem.SkinType.Trailing:
                count = GetTrailCount();
                break;
            default:
                break;
        }
        return count;
    }
	#endregion
	#region Config
	/// <summary>
	/// Thin wrappers over the config assets. The loops above pass positions 1..count to GetInfo and
	/// key ownership by the returned entry's index.
	/// </summary>
	public PlayerModeInfo GetPlayModeInfo(int index)
    {
        return _playerModeConfig.GetInfo(index);
    }
    private int GetPlayerModeCount()
    {
        return _playerModeConfig.GetCount();
    }
    public GunInfo GetGunInfo(int index)
    {
        return _gunConfig.GetInfo(index);
    }
    private int GetGunCount()
    {
        return _gunConfig.GetCount();
    }
    public TrailInfo GetTrailingInfo(int index)
    {
        return _trailConfig.GetInfo(index);
    }
    private int GetTrailCount()
    {
        return _trailConfig.GetCount();
    }
	#endregion
}
