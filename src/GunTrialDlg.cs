/*
 * Offers a trial of a gun in return for watching a video ad. Each time it is enabled it shows a
 * preview model of the gun SkinMgr picks, and a successful ad applies the trial skin and starts a
 * game.
 */
using UnityEngine;

public class GunTrialDlg : MonoBehaviour {

    public Transform modeParent;
    public GameObject mode;

    GunListConfig _gunListConfig;

    int indexId = 8;

    void OnEnable()
    {
        bool flag = false;
        indexId = SkinMgr.Instance.GetHeighGunIndex(ref flag);
        _gunListConfig = Launch.Instance.ScriptableObjectAssetsCtr._gunListConfig;

        // Destroying the last preview first keeps only one model under modeParent across repeated
        // opens.
        if (mode != null)
        {
            Destroy(mode);
        }
        mode = _gunListConfig.GetGunMode(SkinMgr.Instance.GetGunInfo(indexId).gunName);
        mode.transform.SetParent(modeParent);
        mode.transform.localPosition = Vector3.zero;
        mode.transform.localEulerAngles = Vector3.zero;
        mode.transform.localScale = Vector3.one;

        SDKControl.Instance.DoStatistics(201, "主界面枪支试用出现");
    }

    public void Btn_OnExitClick()
    {
        gameObject.SetActive(false);
    }
    public void Btn_OnVedioTrailClick()
    {
        SDKControl.Instance.ShowAd(AdType.VIDEO, "8", CallBack);
        SDKControl.Instance.DoStatistics(200, "主界面枪支试用播放");
    }
    void CallBack(bool _isSuccess)
    {
        // 设置时间流速;
        Time.timeScale = 1;
        // Time scale is restored before the result is checked, so a failed or skipped ad still
        // resumes normal speed.
        if (!_isSuccess)
        {
            return;
        }
        TaskMgr.Instance.UpdateTask(2, 1);
        SkinMgr.Instance.OnTrailGunSkin(indexId);
        SkinSys.Instance.SetSinComponent(SkinBaseItem.SkinType.Gun);
        MainWindow.Instance.Btn_OnStartGameClick();
        gameObject.SetActive(false);
    }

}
