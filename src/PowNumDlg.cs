/*
 * Stamina dialog: it logs an event when shown, and after a successful rewarded video it adds 5
 * stamina, advances task 2 and closes.
 */
using UnityEngine;

public class PowNumDlg : MonoBehaviour
{
    private void OnEnable()
    {
        SDKControl.Instance.DoStatistics(151, "恢复体力界面出现");

	}

    private void Start()
    {

	}

    private void Update()
    {

	}

    public void GetPowByWatchVideo()
    {
		SDKControl.Instance.ShowAd(AdType.VIDEO, "3", CallBack);
		SDKControl.Instance.DoStatistics(150, "恢复体力视频观看");
	}

	private void CallBack(bool _isSuccess)
	{
		// Play speed is restored before the result is checked, so a failed ad still unpauses the
		// game.
		Time.timeScale = 1;
		if (!_isSuccess)
		{
			return;
		}
		TaskMgr.Instance.UpdateTask(2, 1);
		UIAnimPool.Instance.CreatePowNumEffect();
		PowMgr.Instance.AddPow(5, true);
		gameObject.SetActive(false);
	}

	public void Btn_OnExitClick()
	{
		gameObject.SetActive(false);
	}
}
