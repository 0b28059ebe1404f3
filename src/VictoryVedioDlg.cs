/*
 * Dialog that offers one random locked body skin or trail in exchange for watching a video ad.
 * Each time it is enabled, RandomSkin picks the reward, the dialog shows either a 3D model or a
 * trail icon, and a statistics event is logged. The ad button starts the video, and CallBack
 * grants the reward only when the ad reports success. indexId and _skinType carry the pick from
 * OnEnable through to CallBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable IDE0051, IDE0044
public class VictoryVedioDlg : MonoBehaviour
{
    public Transform modeParent;
    public GameObject mode;
    public GameObject trailGo;
    private PlayerModeListConfig _playerModeListConfig;
    private TrailIconListConfig _trailIconListConfig;
    private SkinBaseItem.SkinType _skinType;
    /// <summary>
    /// Overwritten by RandomSkin on every enable.
    /// </summary>
    private int indexId = 8;
    void Awake()
    {
        _playerModeListConfig = Launch.Instance.ScriptableObjectAssetsCtr._playerModeListConfig;
        _trailIconListConfig = Launch.Instance.ScriptableObjectAssetsCtr._trailIconListConfig;
    }
    private void OnEnable()
    {
        RandomSkin();
        // Only the display matching the chosen reward type is shown.
        modeParent.gameObject.SetActive(_skinType == SkinBaseItem.SkinType.PlayBody);
        trailGo.SetActive(_skinType == SkinBaseItem.SkinType.Trailing);
        if (_skinType == SkinBaseItem.SkinType.PlayBody)
        {
            if (mode != null)
            {
                Destroy(mode);
            }
            // The preview model is rebuilt on every enable, and the previous one is destroyed
            // first.
            mode = _playerModeListConfig.GetMode(SkinMgr.Instance.GetPlayModeInfo(indexId).modeName);
            mode.transform.SetParent(modeParent);
            mode.transform.localPosition = Vector3.zero;
            mode.transform.localEulerAngles = Vector3.zero;
            mode.transform.localScale = Vector3.one;
        }
        if (_skinType == SkinBaseItem.SkinType.Trailing)//拖尾
        {
            trailGo.GetComponent<Image>().sprite = _trailIconListConfig.GetSprite(SkinMgr.Instance.GetTrailingInfo(indexId).trailName);
        }
        //数据统计.免费获取皮肤界面出现
        SDKControl.Instance.DoStatistics(191, "主界面视频获得皮肤/拖尾出现");
    }
    public void Btn_OnExitClick()
    {
        gameObject.SetActive(false);
    }
    public void Btn_OnVedioTrailClick()
    {

        // Statistics id 190 is logged as soon as the button is pressed, whatever the ad's outcome.
        SDKControl.Instance.ShowAd(AdType.VIDEO, "7", CallBack);
        //数据统计.点击免费获取皮肤
        SDKControl.Instance.DoStatistics(190, "主界面视频获得皮肤/拖尾播放");
    }
    private void CallBack(bool _isSuccess)
    {
        // Time is resumed before the success check, so a failed or skipped ad also restores normal
        // time.
        Time.timeScale = 1;
        if (!_isSuccess)
        {
            return;
        }
        TaskMgr.Instance.UpdateTask(2, 1);
        // The skin is recorded first. Then SkinSys applies it to the displayed model, the upgrade
        // effect plays, the change animation runs and the dialog closes.
        SkinMgr.Instance.AddSkin(indexId, _skinType);
        SkinSys.Instance.SetSinComponent(_skinType);
        PlayerController.Instance.CreateUpGradeEffect();
        SkinSys.Instance.ChangeModeAni();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 获取皮肤类型
    /// </summary>
    private void RandomSkin()
    {
        // When both lists are empty the method returns here, leaving indexId at 1 and _skinType at
        // whatever it held before.
        indexId = 1;
        List<int> notUnLockPlayModeList = SkinMgr.Instance.GetNotUnlockPlayMode(SkinBaseItem.GetSkinType.Vedio);
        List<int> notUnlockTrailList = SkinMgr.Instance.GetNotUnlockTrailing(SkinBaseItem.GetSkinType.Vedio);
        if (notUnLockPlayModeList.Count <= 0 && notUnlockTrailList.Count <= 0)
        {
            return;
        }
        if (notUnLockPlayModeList.Count <= 0 && notUnlockTrailList.Count > 0)
        {
            _skinType = SkinBaseItem.SkinType.Trailing;
            indexId = notUnlockTrailList[UnityEngine.Random.Range(0, notUnlockTrailList.Count)];
        }
        if (notUnLockPlayModeList.Count > 0 && notUnlockTrailList.Count <= 0)
        {
            _skinType = SkinBaseItem.SkinType.PlayBody;
            indexId = notUnLockPlayModeList[UnityEngine.Random.Range(0, notUnLockPlayModeList.Count)];
        }
        if (notUnLockPlayModeList.Count > 0 && notUnlockTrailList.Count > 0)
        {
            // Range(0, 100) with ints yields 0–99. Values 51–99 (49 of them) choose a body and
            // 0–50 (51 of them) choose a trail.
            int _random = UnityEngine.Random.Range(0, 100);
            if (_random > 50)
            {
                _skinType = SkinBaseItem.SkinType.PlayBody;
                indexId = notUnLockPlayModeList[UnityEngine.Random.Range(0, notUnLockPlayModeList.Count)];
            }
            else
            {
                _skinType = SkinBaseItem.SkinType.Trailing;
                indexId = notUnlockTrailList[UnityEngine.Random.Range(0, notUnlockTrailList.Count)];
            }
        }
    }
}
