/*
 * Runs the in-level HUD. On enable it subscribes to SceneControl's boss-start and kill-reward
 * events, then resets the warning, revive panels, boss HP bar, progress and gold. It labels the
 * stage by road type, starts play music, and calls StartPlayerGame after 0.2 seconds. Update fills
 * the progress bar while the stage is incomplete, and tracks boss HP once the boss-start event
 * sets the flag. On death, OpenRevivePanel starts a countdown that ends in the result dialog. A
 * successful rewarded ad stops that countdown, plays a 3-2-1-GO count and revives the player.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayWindow : MonoBehaviour
{
	#region 普通关卡和boss关卡
	[Header("Normal")]
	public GameObject topBarGo;
	public Slider topBarSlider;
	[Header("关卡数")]
	public Text levelText;
	[Header("金币数量")]
	public Text goldNumber;
	public GameObject awardGoldGo;
	public TweenScale goldTween;

	[Header("Boss")]
	public GameObject bossBloodGo;
	public Image bossBloodImage;
	public GameObject warningGo;
	#endregion
	#region 复活界面
	[Header("复活")]
    public GameObject revivePanel;
	public Image circleImage;
	public GameObject reviveStartPanel;
	public Text countDownText;
	public Text percentText;
	#endregion

	private StageConfig _stageConfig;
	private bool isBossStart;
	public static PlayWindow Instance;
	private Coroutine countDownCorotinue;

	/// <summary>
	/// Length of the revive offer, in seconds.
	/// </summary>
	private float totalTime = 5;
	private float curTime;

	[Header("Boss血条颜色控制")]
	public HPMessage[] hPMessages;
	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		SceneControl.Instance.OnBossStartClick += BossStart;
		SceneControl.Instance.OnReshKillNumberAction += RefreshGoldNumber;
		Refresh();
	}

	private void OnDisable()
	{
		SceneControl.Instance.OnBossStartClick -= BossStart;
		SceneControl.Instance.OnReshKillNumberAction -= RefreshGoldNumber;
	}

	private void Refresh()
	{
		int infoId = GameMgr.Instance.ReturnInfoId();
		//操作界面部分
		warningGo.SetActive(false);
		revivePanel.SetActive(false);
		reviveStartPanel.SetActive(false);

		awardGoldGo.SetActive(true);
		goldTween.enabled = false;

		//boss血条
		BossStart(false);
		SetBossHpActive(false);
		bossBloodImage.fillAmount = 1;
		// The colour resets to the first HPMessage entry, so that entry should hold the
		// full-health colour.
		bossBloodImage.color = hPMessages[0].fillColor;

		//经验金币
		topBarSlider.value = 0;
		goldNumber.text = "0";

		RoadType roadType = SceneGen.Instance.GetRoadType;
		// The progress bar is hidden on boss roads.
		topBarGo.SetActive(!(roadType == RoadType.Boss));

		if (roadType == RoadType.normal)
		{
			levelText.text = "关卡 " + infoId;
		}
		else if (roadType == RoadType.Boss)
		{
			levelText.text = "Boss";
		}
		else if (roadType == RoadType.Guide)
		{
			levelText.text = "新手引导";
		}
        else if (roadType == RoadType.Bonus)
        {
			levelText.text = "Bonus";
        }
		SoundSys.Instance.PlayBGMusic(BgMusicType.play, 1, 1);
		StartCoroutine(WaitHideTaskPanel());
	}

	private IEnumerator WaitHideTaskPanel()
    {
		yield return new WaitForSeconds(0.2f);
		GameMgr.Instance.StartPlayerGame();
	}
	

    private void Start()
	{
	}

	void Update()
	{
		if (!SceneControl.Instance.IsCompleteStage)
		{
			// The slider shows one minus SceneControl's progress percent.
			topBarSlider.value = 1 - SceneControl.Instance.GetCurProgressPercent();
		}
		if (isBossStart)
		{
			UpdateBossHP(Boss.Instance.ReturnHpAmount());
		}
	}

	#region 关卡相关

	public void OnRestartGame()
	{
		GameMgr.Instance.isPlaying = false;
		SceneManager.LoadScene("Game");
	}
	#endregion

	#region 普通关卡
	/// <summary>
	/// 刷新杀怪获得的金币
	/// </summary>
	private void RefreshGoldNumber()
	{
		goldNumber.text = SceneControl.Instance.GetCurKillAwardGold.ToString();
		GoldCoinAnimation();
	}

	#endregion
	#region 复活相关
	private void BossStart(bool isStart)
	{
		isBossStart = isStart;
	}

	#endregion
	#region Boss相关

	public void SetWarningActive(bool isActive)
	{
		warningGo.SetActive(isActive);
		SetBossHpActive(isActive);
	}

	private void SetBossHpActive(bool _isActive)
	{
		bossBloodGo.SetActive(_isActive);
	}

    public void OpenRevivePanel()
    {
		SDKControl.Instance.DoStatistics(221, "复活出现");
		revivePanel.SetActive(true);
		// For example, a progress percent of 0.35 displays "65%".
		percentText.text = (int)((1 - SceneControl.Instance.GetCurProgressPercent()) * 100) + "%";
		// The coroutine handle is kept so that a revive or a cancel can stop the timer.
		countDownCorotinue = StartCoroutine(ReviveCountDown());
	}

	private IEnumerator ReviveCountDown()
    {
		yield return null;
		circleImage.fillAmount = 1;
		curTime = 0;
		while(curTime < totalTime)
        {
			curTime += Time.deltaTime;
			// The fill drains from 1 to 0 over totalTime of scaled time; while Time.timeScale is
			// zero, the countdown pauses.
			circleImage.fillAmount = 1 - curTime / totalTime;
			yield return null;
        }
        //倒计时完成
        GoToResultDlg();
    }
	private void GoToResultDlg()
    {
		revivePanel.SetActive(false);
		UIMgr.Instance.ShowDlg(UIDlgId.ResultDlg);
	}

	public void Btn_OnReviveClick()
    {
		SDKControl.Instance.ShowAd(AdType.VIDEO, "10", CallBack);
		SDKControl.Instance.DoStatistics(220, "复活播放");
    }


	private void CallBack(bool _isSuccess)
	{
		Time.timeScale = 1;
		if (!_isSuccess)
		{
			return;
		}
		StartCoroutine(StartPlayCountDown());
	}

	private IEnumerator StartPlayCountDown()
    {
		TaskMgr.Instance.UpdateTask(2, 1);
		// Stopping the timer first keeps it from also opening the result dialog during the revive.
		StopCoroutine(countDownCorotinue);
		revivePanel.SetActive(false);
		reviveStartPanel.SetActive(true);
		yield return null;
		PlayerController.Instance.RevertPlayerPosition();

		//倒计时
		yield return StartCoroutine(WaitTween("3"));
		yield return StartCoroutine(WaitTween("2"));
		yield return StartCoroutine(WaitTween("1"));
		yield return StartCoroutine(WaitTween("GO", 160));
		reviveStartPanel.SetActive(false);
		PlayerController.Instance.Revive();
	}

	/// <summary>
	/// Each step takes one second: 0.3 seconds shrinking and fading, then 0.7 seconds hidden. The
	/// full 3-2-1-GO sequence therefore lasts four seconds before Revive runs.
	/// </summary>
	private IEnumerator WaitTween(string textStr, int _fontSize = 260)
	{
		countDownText.fontSize = _fontSize;
		countDownText.text = textStr;
		countDownText.rectTransform.localScale = Vector3.one * 1.1f;
		countDownText.color = new Color(1, 1, 1, 1);

		countDownText.gameObject.SetActive(true);
		countDownText.rectTransform.DOScale(0.8f, 0.3f);
		countDownText.DOColor(new Color(1, 1, 1, 0.4f), 0.3f);
		yield return new WaitForSeconds(0.3f);
		countDownText.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.7f);
	}

	public void Btn_OnCancelClick()
	{
		//关闭弹窗，失败
		StopCoroutine(countDownCorotinue);
		GoToResultDlg();
	}

	#endregion

	public void GoldCoinAnimation()
	{
		StartCoroutine(GoldTween());
	}

	IEnumerator GoldTween()
	{
		yield return new WaitForSeconds(1f);
		goldTween.enabled = true;
		yield return new WaitForSeconds(1f);
		goldTween.enabled = false;
	}



    #region Boss血条
    /// <summary>
    /// Every entry is checked in order and the last one whose percent is at or above the fill wins.
    /// For example, thresholds 1, 0.5 and 0.2 with a fill of 0.3 give entry 1's colour.
    /// </summary>
    public void UpdateBossHP(float percent)
	{
		bossBloodImage.fillAmount = percent;
		for (int i = 0; i < hPMessages.Length; i++)
		{
			if (bossBloodImage.fillAmount <= hPMessages[i].percent)
			{
				bossBloodImage.color = hPMessages[i].fillColor;
			}
		}
	}

	#endregion
}
