/*
 * Runs the main menu screen. Each time it is enabled, it subscribes to currency and key-image
 * events. It then rebuilds the coin text, race panel, level label, background and music,
 * guide-only button visibility, post-stage dialogs, stamina text and gift timer. The post-stage
 * dialog is chosen from flags and counters left on SceneControl, and some counters are decremented
 * once acted on. Every frame, Update redraws the stamina and gift countdowns and the gun and task
 * hint markers. Buttons swap the normal, daily, map and gun panels, open dialogs through UIMgr,
 * and start a level by spending stamina.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainWindow : MonoBehaviour {
	public Text coinT;
	[Header("普通闯关界面")]
	public GameObject normalRacePanel;
	[Header("每日赛事界面")]
	public GameObject dailyRacePanel;
	[Header("进度条")]
	public Image dailyBar;
	[Header("金币Tween")]
	public TweenScale goldTween;
	[Header("枪支界面")]
	public GameObject gunPanel;
	[Header("关卡等级背景")]
	public GameObject[] levelGo;
	[Header("关卡等级显示")]
	public Text[] levelText;
	[Header("地图界面")]
	public GameObject mapPanel;
	[Header("关卡信息")]
	public Text levelInfoText;
	[Header("钥匙奖励")]
	public GameObject keyPanelGo;
	[Header("钥匙列表")]
	public Image[] keyImages;
	[Header("气泡提示")]
	public GameObject bubbleGo;
	[Header("新手关卡隐藏按钮列表")]
	public GameObject[] guideHideArray;
	[Header("感叹号")]
	public GameObject findGo;
	[Header("任务感叹号")]
	public GameObject taskFindGo;

	[Header("宝箱倒计时反馈")]
	public GameObject boxEffectGo;

	/// <summary>
	/// Enabled only while the timed gift can be opened; UpdateBoxEffect toggles it together with
	/// boxEffectGo.
	/// </summary>
	public VedioButtonAnimation vedioButton;

	[Header("体力数量Text")] public Text powNum;
	[Header("恢复时间计时间Text")] public Text timeText;
	/// <summary>
	/// Snapshot of PowMgr's remaining regeneration time, taken in RefreshPowNum; the per-frame path
	/// reads PowMgr directly instead.
	/// </summary>
	private float powNumTime;

	[Header("礼物盒倒计时")] public Text giftTimeText;
	/// <summary>
	/// Snapshot of GiftMgr's remaining time, taken in RefreshGiftTime only.
	/// </summary>
	private float giftTime;

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened MainWindow.
	/// </summary>
	public static MainWindow Instance;
	private StageConfig _stageConfig;

	private System.DateTime _startTime;
	private void Awake()
    {
		Instance = this;
		// Cached here because Unity runs Awake before OnEnable, and the refreshes OnEnable
		// triggers read stage info through this reference.
		_stageConfig = Launch.Instance.ScriptableObjectAssetsCtr.stageConfig;
    }

    private void OnEnable()
    {
		// Each subscription here is paired with a removal in OnDisable; without that pairing,
		// every re-enable would add another handler and the coin and key refreshes would run
		// several times.
		CurrencyMgr.Instance.OnRefreshCurrencyAction += RefreshCoinText;
		ActionMgr.Instance.OnRefreshKeyImageAction += RefreshKeyImage;
		Refresh();
		RefreshFailureNumber();
		RefreshPowNum();
		RefreshGiftTime();
	}

    private void OnDisable()
    {
		CurrencyMgr.Instance.OnRefreshCurrencyAction -= RefreshCoinText;
		ActionMgr.Instance.OnRefreshKeyImageAction -= RefreshKeyImage;
	}

    private void Refresh()
    {
		keyPanelGo.SetActive(false);
		goldTween.enabled = false;
		RefreshCoinText();
		// Every time the window is shown, it returns to the normal race panel rather than the
		// daily one.
		SetRaceActive(true);
		RefreshLevelText();
		RefreshEnvironmentSet();
		RefreshGuideHideGo();
		RefreshDlgOpen();
		RefreshBubble();
    }

	/// <summary>
	/// 设置当前的背景与环境音
	/// </summary>
	private void RefreshEnvironmentSet()
    {
		//设置背景
		TestEnvironment.Instance.InitSetEnvironment();
		//播放环境音
		if (SoundSys.Instance != null)
        {
            SoundSys.Instance.PlayBGMusic(BgMusicType.main, 1, 1);
        }
	}
	/// <summary>
	/// 刷新界面Dlg
	/// </summary>
	private void RefreshDlgOpen()
    {
        // Branch priority for the stage that just ended: a completed guide stage at highest level
        // 1 or 3 comes first, then a boss pass, then an ordinary completion, and otherwise a
        // failure. A completion at level 1 or 3 therefore never reaches the key-reward coroutine.
        if (SceneControl.Instance.IsCompleteStage && (GameMgr.Instance.HeightestLevel == 1|| GameMgr.Instance.HeightestLevel == 3))
        {
				if (GameMgr.Instance.HeightestLevel == 1)
				{
					UIMgr.Instance.ShowTip(UITipId.ForceGuideTip, Params.Factory.Create(1));
				}
                else if (GameMgr.Instance.HeightestLevel == 3)
                {
					// GuideNumberMap works as a once-only flag: guide tip 3 is shown the first
					// time and the flag is set to 1 so later visits skip it.
					if(TaskMgr.Instance.GuideNumberMap > 0)
                    {
						return;
                    }
					else
                    {
						UIMgr.Instance.ShowTip(UITipId.ForceGuideTip, Params.Factory.Create(3));
						TaskMgr.Instance.GuideNumberMap = 1;
					}
                }
        }
        else if(SceneControl.Instance.IsPassBoss)
        {
				//通关boss
				UIMgr.Instance.ShowDlg(UIDlgId.BossAwardDlg);
				// Redraws the key icons after the boss award dialog is queued.
				RefreshKeyImage();
		}
        else if (SceneControl.Instance.IsCompleteStage)
        {
				//通关，获得奖励
				StartCoroutine(KeyPanelAniCorotinue());
		}
        else
        {
			//失败
			RefreshKeyImage();
			// The gun-trial check runs every second failure. The counter drops by 2 whether or not
			// the dialog appears, so a FailureNumber of 3 triggers the check and leaves 1.
			if (SceneControl.Instance.FailureNumber >= 2)
			{
				//枪械试用弹框
				bool _isLimit = false;
				// GetHeighGunIndex reports through the ref flag whether the trial dialog should
				// appear; its return value is not used here.
				SkinMgr.Instance.GetHeighGunIndex(ref _isLimit);
				if (_isLimit)
				{
					UIMgr.Instance.ShowDlg(UIDlgId.GunTrialDlg);
				}
				SceneControl.Instance.FailureNumber -= 2;
			}
		}
	}
	/// <summary>
	/// 刷新新手关卡隐藏
	/// </summary>
	private void RefreshGuideHideGo()
    {
		int _infoId = GameMgr.Instance.ReturnInfoId();
		// True when the current stage's road type is Guide; every object in guideHideArray is then
		// hidden, and all are shown on any other road type.
		bool _isGuide = _stageConfig.GetInfo(_infoId).roadType  == RoadType.Guide ? true : false;
		for (int i = 0; i < guideHideArray.Length; i++)
		{
			guideHideArray[i].SetActive(!_isGuide);
		}
	}
	/// <summary>
	/// 刷新气泡控制
	/// </summary>
	private void RefreshBubble()
    {
		// The bubble is always hidden on refresh; nothing in this class turns it on.
		bubbleGo.SetActive(false);
    }
	/// <summary>
	/// 刷新金币
	/// </summary>
    private void RefreshCoinText()
    {
		coinT.text = CurrencyMgr.Instance.GetGold.ToString();
    }
	/// <summary>
	/// 刷新等级
	/// </summary>
	private void RefreshLevelText()
    {
		int infoId = GameMgr.Instance.ReturnInfoId();
        // Picks the label from the road type of the current stage info; a road type not listed
        // here leaves the previous text unchanged.
        if (_stageConfig.GetInfo(infoId).roadType == RoadType.normal)
        {
			levelInfoText.text = "关卡 " + GameMgr.Instance.ReturnInfoId();
        }
        else if (_stageConfig.GetInfo(infoId).roadType == RoadType.Boss)
        {
			levelInfoText.text = "Boss";
        }
        else if (_stageConfig.GetInfo(infoId).roadType == RoadType.Guide)
        {
			levelInfoText.text = "新手引导";
		}
        else if(_stageConfig.GetInfo(infoId).roadType == RoadType.Bonus)
        {
			levelInfoText.text = "Bonus";
        }
	}

	private IEnumerator KeyPanelAniCorotinue()
    {
		// Waits for the duration MaskDynamicMgr reports before touching keys or dialogs, so the
		// reward flow starts only after that delay.
		float timer = MaskDynamicMgr.Instance.WaitTimer();
		yield return new WaitForSeconds(timer);
		RefreshKeyImage();
		// Reward priority after a normal win: three or more keys opens the box dialog; otherwise a
		// newly unlocked gun opens the unlock dialog; otherwise the video reward is considered
		// every third victory.
		if(CurrencyMgr.Instance.GetKey >= 3)
        {
			//钥匙达到上限
			UIMgr.Instance.ShowDlg(UIDlgId.BoxDlg);
		}
        else
        {
			bool _isUnLockGun = RefreshFirstUnlock();
			if (_isUnLockGun)
			{
				//字典初始解锁限时试用枪
                UIMgr.Instance.ShowDlg(UIDlgId.UnLockGunDlg);
			}
			else
			{
				//获得对应的奖励
				if(SceneControl.Instance.VictoryNumber >= 3)
                {
					List<int> _modeList = SkinMgr.Instance.GetNotUnlockPlayMode(SkinBaseItem.GetSkinType.Vedio);
					List<int> _trailList = SkinMgr.Instance.GetNotUnlockTrailing(SkinBaseItem.GetSkinType.Vedio);
					// The video reward dialog only appears if some play mode or trail obtainable
					// by video is still locked. VictoryNumber drops by 3 either way, so 4
					// victories leave 1.
					if (_modeList.Count > 0 || _trailList.Count > 0)
					{
						UIMgr.Instance.ShowDlg(UIDlgId.VictoryVedioDlg);
					}
					SceneControl.Instance.VictoryNumber -= 3;
				}
			}
		}
    }
	/// <summary>
	/// 刷新第一次解锁
	/// </summary>
	private bool RefreshFirstUnlock()
    {
		// Scans gun indices 1 to modeCount, because GetGunInfo is called with i + 1.
		bool isUnLockGun = false;
		int modeCount = SkinMgr.Instance.GetModeCount(SkinBaseItem.SkinType.Gun);
		for (int i = 0; i < modeCount; i++)
		{
			// A gun qualifies when its passLevel is one below HeightestLevel, the player is on
			// that highest level, and JudgeSkinSwitch returns false for it. For example, with
			// HeightestLevel 5 and CurLevel 5, a gun with passLevel 4 qualifies.
			if (SkinMgr.Instance.GetGunInfo(i + 1).passLevel == GameMgr.Instance.HeightestLevel - 1 &&
				GameMgr.Instance.HeightestLevel == GameMgr.Instance.CurLevel &&
				!SkinMgr.Instance.JudgeSkinSwitch(SkinMgr.Instance.GetGunInfo(i + 1).index, SkinBaseItem.SkinType.Gun))
			{
				//字典初始解锁限时试用枪
				isUnLockGun = true;
				// Every qualifying gun is registered, so several can unlock in one call, but the
				// return value only says whether any did.
				SkinMgr.Instance.AddNewUnlock(SkinMgr.Instance.GetGunInfo(i + 1).index);
			}
		}
		return isUnLockGun;
	}

	private void RefreshKeyImage()
    {
		int keyNum = CurrencyMgr.Instance.GetKey;
		for (int i = 0; i < keyImages.Length; i++)
		{
			// The first keyNum images are shown and the rest are hidden. For example, keyNum 2
			// with three images shows indices 0 and 1.
			keyImages[i].gameObject.SetActive(i < keyNum);
			// Only the newest key pulses, scaling to 1.3 and back over one second in total. keyNum
			// 0, or a keyNum larger than the image count, matches no index and plays no tween.
			if (i == keyNum - 1)
			{
				Sequence sequence = DOTween.Sequence();
				sequence.Append(keyImages[i].transform.DOScale(1.3f, 0.5f));
				sequence.Append(keyImages[i].transform.DOScale(1f, 0.5f));
			}
		}
	}

	/// <summary>
	/// Runs every frame from Update to drive the gun-upgrade marker.
	/// </summary>
	private void UpdateFindShow()
    {
        // The marker stays off right after clearing highest level 1 and whenever no gun is
        // unlocked.
        if (SceneControl.Instance.IsCompleteStage && GameMgr.Instance.HeightestLevel == 1)
        {
			findGo.SetActive(false);
			return;
        }
			List<int> _unlockGun = SkinMgr.Instance.GetUnLockGun();
			if (_unlockGun == null || _unlockGun.Count <= 0)
			{
				findGo.SetActive(false);
				return;
			}

		bool _isShow = false;
		for (int i = 0; i < _unlockGun.Count; i++)
		{
			GunInfoStruct _gunInfo = SkinMgr.Instance.GetGunInfoStruct(_unlockGun[i]);
			// Shows the marker if any unlocked gun is below full level and its upgrade price
			// levelPay is no more than the current gold.
			if (_gunInfo.isFullLevel == false && _gunInfo.levelPay <= CurrencyMgr.Instance.GetGold)
			{
				_isShow = true;
			}
		}
		findGo.SetActive(_isShow);
	}
	/// <summary>
	/// 刷新任务提示
	/// </summary>
	private void UpdateTaskFindHint()
    {
		// Follows the task status every frame.
		taskFindGo.SetActive(TaskMgr.Instance.GetCurTaskStatue());
    }

	/// <summary>
	/// Keeps the gift-box effect and the video button animation in step with whether the gift is
	/// available.
	/// </summary>
	private void UpdateBoxEffect(bool isOpen)
    {
		boxEffectGo.SetActive(isOpen);
		vedioButton.enabled = isOpen;
	}
	#region Button
	public void Btn_OnStartGameClick()
	{
		// Starting a level costs 3 stamina; if expendPow returns false, the stamina dialog opens
		// and nothing else happens.
		if(PowMgr.Instance.expendPow(3))
        {
			UploadStatistics();
			SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
			// Cleared before leaving, so IsPassBoss stays true only when the next stage passes a
			// boss.
			SceneControl.Instance.IsPassBoss = false;
			UIMgr.Instance.ChangeWindow(UIWindowID.Playing);
		}
        else
        {
			UIMgr.Instance.ShowDlg(UIDlgId.PowNumDlg);
        }
	}

	private void UploadStatistics()
    {
        // The first-entry event is sent only when CurLevel is 0.
        if (GameMgr.Instance.CurLevel == 0)
        {
			//首次进入关卡
			SDKControl.Instance.DoStatistics(3, "首次进入关卡");
		}
		string _levelStr = "level-" + GameMgr.Instance.CurLevel;
		SDKControl.Instance.DoStartLevel(_levelStr);
		//枪支
		string _gunStr = "6" + SkinMgr.Instance.GetCurSkinDataID.gunID;
		SDKControl.Instance.DoStatistics(int.Parse(_gunStr), "枪支使用ID" + _gunStr);
		//角色
		string _playBodyStr = "7" + SkinMgr.Instance.GetCurSkinDataID.playBodyID;
		SDKControl.Instance.DoStatistics(int.Parse(_playBodyStr), "角色使用ID" + _playBodyStr);
		//拖尾
		string _trailingStr = "8" + SkinMgr.Instance.GetCurSkinDataID.trailingID;
		SDKControl.Instance.DoStatistics(int.Parse(_trailingStr), "拖尾使用ID" + _trailingStr);
	}

	public void OnNormalRaceBtn_Click()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		SetRaceActive(true);
		// Rebuilds the road for the current stage when switching back to normal racing.
		SceneGen.Instance.GenerateRoadClip(GameMgr.Instance.ReturnInfoId(), true);
	}

	public void OnDailyRaceBtn_Click()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		SetRaceActive(false);
	}

	/// <summary>
	/// 打开皮肤装备Dlg
	/// </summary>
	public void OnSkinDlg_Click()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		UIMgr.Instance.ShowDlg(UIDlgId.SkinDlag);
	}

	public void Btn_OnSettingClick()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		UIMgr.Instance.ShowDlg(UIDlgId.SettingDlg);
	}

	public void Btn_OnVedioStartClick()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		Debugger.LogError("没广告跑不动...........");
	}
	public void Btn_OnDailyStartClick()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		//每日赛事开始
		Debugger.LogError("每日赛事...........");
		// Starts the game at once, plays the daily panel's animation backwards, and only switches
		// to the Playing window once the returned clip length has elapsed.
		GameMgr.Instance.StartPlayerGame();
		float time = RevertMainAnimator(dailyRacePanel, "DailyRace");
		StartCoroutine(PlayAnimatorForStartGame(time));
	}

    private IEnumerator PlayAnimatorForStartGame(float aniTime)
    {
		yield return new WaitForSeconds(aniTime);
		UIMgr.Instance.ChangeWindow(UIWindowID.Playing);
	}

	public void PlayFadeInEffect()
    {

	}

	/// <summary>
	/// 播放动画
	/// </summary>
	private float PlayMainAnimator(GameObject go, string aniName)
	{
		// Sets speed 1 and writes 0.1 to a float parameter with the same name as aniName. It
		// returns the length of the controller's first clip, whichever state is actually playing;
		// SetRaceActive ignores this value.
		Animator ani = go.GetComponent<Animator>();
		ani.speed = 1;
		ani.SetFloat(aniName, 0.1f);
		return ani.runtimeAnimatorController.animationClips[0].length;
	}

	/// <summary>
	/// 倒放动画
	/// </summary>
	private float RevertMainAnimator(GameObject go, string aniName)
    {
		// StartPlayback with speed -1, together with Play from normalized time 1, starts the named
		// state at its end and runs it backwards. The first clip's length is returned as the wait
		// time.
		Animator ani = go.GetComponent<Animator>();
		ani.StartPlayback();
		ani.speed = -1;
		ani.Play(aniName, 0, 1);
		return ani.runtimeAnimatorController.animationClips[0].length;
	}

	private void SetRaceActive(bool isNormal)
	{
		// Exactly one of the two race panels is active after this call, and that panel's animation
		// is played.
		normalRacePanel.SetActive(isNormal);
		dailyRacePanel.SetActive(!isNormal);
		if(!isNormal)
        {
			PlayMainAnimator(dailyRacePanel, "DailyRace");
        }
        else
        {
			PlayMainAnimator(normalRacePanel, "NormalRace");
		}
	}

	public void GoldCoinAnimation()
	{
		StartCoroutine(GoldTween());
	}

	IEnumerator GoldTween()
	{
		// Waits one second, then runs the coin scale tween for one second and stops it.
		yield return new WaitForSeconds(1f);
		goldTween.enabled = true;
		yield return new WaitForSeconds(1f);
		goldTween.enabled = false;
	}

    #region 签到 & 图鉴
    public void Btn_OnSignInClick()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		UIMgr.Instance.ShowDlg(UIDlgId.SignInDlg);
	}

	public void Btn_OnConditionClick()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		Debugger.LogError("图鉴界面........");
	}

	#endregion
	#region 地图界面
	public void Btn_OnMapClick()
    {
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		mapPanel.SetActive(true);
		// Map mode hides the normal panel and switches both camera control and map follow on;
		// MapToMainWindow reverses each of these steps.
		normalRacePanel.SetActive(false);
		CameraControl.Instance.ChangeCamera(CameraShowType.Map);
		MapCameraFollow.Instance.SetCameraFollowStatue(true);
        // After clearing highest level 3, guide tip 0 and the map level tip are shown once.
        // GuideNumber is a separate flag from the GuideNumberMap used in RefreshDlgOpen.
        if (SceneControl.Instance.IsCompleteStage && GameMgr.Instance.HeightestLevel == 3)
        {
            if (TaskMgr.Instance.GuideNumber > 0)
            {
				return;
            }
            else
            {
				UIMgr.Instance.ShowTip(UITipId.ForceGuideTip, Params.Factory.Create(0));
				UIMgr.Instance.ShowTip(UITipId.MapLevelTip);
				TaskMgr.Instance.GuideNumber = 1;
			}
		}
	}

	#endregion
	#region Gun界面
	public void Btn_OnGunClick()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		normalRacePanel.SetActive(false);
		gunPanel.SetActive(true);
		// Only this button path sets IsLevelUpGun; OpenGunPanel switches the panels without
		// setting it, without sound and without the guide tip.
		SceneControl.Instance.IsLevelUpGun = true;
		bubbleGo.SetActive(false);
        // After clearing highest level 1, guide tip 2 is shown once, gated by GuideNumberGun.
        if(SceneControl.Instance.IsCompleteStage && GameMgr.Instance.HeightestLevel == 1)
        {
            if (TaskMgr.Instance.GuideNumberGun > 0)
            {
				return;
            }
            else
            {
				UIMgr.Instance.ShowTip(UITipId.ForceGuideTip, Params.Factory.Create(2));
				TaskMgr.Instance.GuideNumberGun = 1;
			}
        }
	}
	public void OpenGunPanel()
    {
		normalRacePanel.SetActive(false);
		gunPanel.SetActive(true);
	}

	public void Btn_OnCloseGunClick()
	{
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		normalRacePanel.SetActive(true);
		gunPanel.SetActive(false);
	}
	#endregion


    public void Btn_OnCloseMapClick()
    {
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		MapToMainWindow();
	}
    /// <summary>
    /// 任务dlg
    /// </summary>
    public void Btn_OnTaskDlgClick()
    {
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		UIMgr.Instance.ShowDlg(UIDlgId.TaskDlg);
	}

	/// <summary>
	/// 地图界面到MainWindow界面的转换
	/// </summary>
    public void MapToMainWindow()
    {
		mapPanel.SetActive(false);
		normalRacePanel.SetActive(true);
		MapCameraFollow.Instance.SetCameraFollowStatue(false);
		CameraControl.Instance.ChangeCamera(CameraShowType.Main);
		// The level label is recomputed on return from the map.
		RefreshLevelText();
	}
	#endregion

	private void Update()
	{
		// Debug keys: F1 logs the equipped skin IDs and F2 grants 10000 gold.
		if (Input.GetKeyDown(KeyCode.F1))
        {
			SkinDataId dataId = SkinMgr.Instance.GetCurSkinDataID;
			Debugger.LogError("gunID = " + dataId.gunID);
			Debugger.LogError("playBodyID = " + dataId.playBodyID);
			Debugger.LogError("trailingID = " + dataId.trailingID);
		}
        if (Input.GetKeyDown(KeyCode.F2))
        {
			CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, 10000);
		}
        // Countdown texts and hint markers are polled every frame instead of being driven by
        // events.
        UpdatePowNumTime();
        UpdateGiftTime();
        UpdateFindShow();
        UpdateTaskFindHint();
    }

	#region 体力
	public void Btn_OnPowNumClick()
	{
        // Tapping the stamina counter only opens the dialog while stamina is regenerating; when
        // stamina is full, the tap is ignored.
        if (!PowMgr.Instance.IsCountDown)
        {
			return;
        }
		UIMgr.Instance.ShowDlg(UIDlgId.PowNumDlg);
	}

    private void UpdatePowNumTime()
    {
        if (!PowMgr.Instance.IsCountDown)
        {
			return;
		}
		// Formats seconds as mm:ss. For example, 125.7 gives 2 minutes and 5 seconds, shown as
		// "02:05". Minutes above 99 print with three digits.
		timeText.text = string.Format("{0:D2}:{1:D2}", (int)(PowMgr.Instance.GetPowNumTime / 60f), (int)(PowMgr.Instance.GetPowNumTime % 60f));
	}
    /// <summary>
    /// Also sets the stamina count, which the per-frame path never updates, so the count changes
    /// only when this method runs.
    /// </summary>
    public void RefreshPowNum()
    {
		powNum.text = PowMgr.Instance.curPow.ToString();
		powNumTime = PowMgr.Instance.GetPowNumTime;
		if (!PowMgr.Instance.IsCountDown)
        {
			timeText.text = "已满";
        }
        else
        {
			timeText.text = string.Format("{0:D2}:{1:D2}", (int)(powNumTime / 60f), (int)(powNumTime % 60f));
		}
    }

	#endregion

	#region 时间宝箱

	/// <summary>
	/// While the gift is still counting down, the tap does nothing; the reward comes only through
	/// CallBack after the ad.
	/// </summary>
	public void Btn_OnGiftClick()
    {
        if (GiftMgr.Instance.IsCountDown)
        {
			return;
        }
		SoundSys.Instance.PlaySoundByType(SoundType.Button, 1, 1, 0);
		SDKControl.Instance.ShowAd(AdType.VIDEO, "1", CallBack);
		SDKControl.Instance.DoStatistics(13, "时间宝箱观看");
    }

	private void CallBack(bool _isSuccess)
	{
		UnityEngine.Debug.LogError("11");
		// The time scale is restored to 1 before the result is checked, so play resumes even when
		// the ad did not succeed.
		Time.timeScale = 1;
		if (!_isSuccess)
		{
			return;
		}
		// On success, task 2 advances by one, the gift opens and its dialog is shown.
		TaskMgr.Instance.UpdateTask(2, 1);
		GiftMgr.Instance.OpenGift();
		UIMgr.Instance.ShowDlg(UIDlgId.GiftDlg);
	}
	private void RefreshGiftTime()
    {
		giftTime = GiftMgr.Instance.GetGiftTime;
		if (!GiftMgr.Instance.IsCountDown)
		{
			giftTimeText.text = "开启礼盒";
			UpdateBoxEffect(true);
			return;
		}
		else
		{
			giftTimeText.text = string.Format("{0:D2}:{1:D2}", (int)(giftTime / 60f), (int)(giftTime % 60f));
			UpdateBoxEffect(false);
		}
	}

	private void UpdateGiftTime()
    {
        // Matches RefreshGiftTime, but reads the remaining time from GiftMgr every frame instead
        // of caching it.
        if (!GiftMgr.Instance.IsCountDown)
        {
			giftTimeText.text = "开启礼盒";
			UpdateBoxEffect(true);
			return;
        }
        else
        {
			UpdateBoxEffect(false);
			giftTimeText.text = string.Format("{0:D2}:{1:D2}", (int)(GiftMgr.Instance.GetGiftTime / 60f), (int)(GiftMgr.Instance.GetGiftTime % 60f));
        }
    }

	#endregion
	#region 枪械试用

	private void RefreshFailureNumber()
    {
    }


	#endregion
}
