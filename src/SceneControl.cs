/*
 * Drives the run-level game state: it starts a run when GameMgr raises onStartGame, counts kills
 * toward the stage goal, and ends the run through the finish line, a boss kill, a boss escape or a
 * player death. Each ending stops play, may record a first pass and advance the level, and then
 * shows the result dialog after a delay. It also eases Time.timeScale down along a curve with an
 * optional automatic wake-up, and runs a three-minute countdown that gates ads. Other objects
 * reach it through the static Instance, set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneControl : MonoBehaviour
{
	public static SceneControl Instance;

	private int _killNum;

	public int GoalKillNum;

	/// <summary>
	/// Invoked after every kill so listeners can refresh the shown kill count.
	/// </summary>
	public Action OnReshKillNumberAction;

	private bool isCompleteKillMonster;

	public int revivalNum;

	private bool isCompleteStage;

	public Action CleanSceneAction;

	/// <summary>
	/// Seconds of slow-down still to run; the slow-down is active only while this is above zero.
	/// </summary>
	private float leftTimeScale;

	private AnimationCurve slowDownCurve;

	private bool autoWakeUp;

	private float autoWakeUpTime;

	private Action autoWakeUpAction;

	/// <summary>
	/// Seconds left before ads are allowed; counts down in scaled time, so a slow-down also slows
	/// it.
	/// </summary>
	private float countDownTime = 180f;

	private bool isScaleTimeStop;

	public Action<bool> OnBossStartClick;

	private int curKillAwardGold;

	private bool isFirstPass;

	private bool isPassBoss;

	private int _curPassBossLevel;

	private int failureNumber;

	private int victoryNumber;

	private bool isLevelUpGun;

	private bool isCountDown;

	private bool isCanShowAD;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Subscribes while enabled and unsubscribes in OnDisable, so a disabled controller does not
	/// react to game starts.
	/// </summary>
	private void OnEnable()
	{
		GameMgr.Instance.onStartGame += StartGame;
	}

	private void OnDisable()
	{
		GameMgr.Instance.onStartGame -= StartGame;
	}

	private void Update()
	{
		UpdateCountdown();
		UpdateSlowDown();
		// Pressing E ends the stage through the normal finish-line path.
		if (Input.GetKeyDown(KeyCode.E))
		{
			CrossFinishLine();
		}
	}

	/// <summary>
	/// Resets the per-run counters and flags, starts the runner and environment loop, then reads
	/// the kill goal for the current stage from the stage config.
	/// </summary>
	public void StartGame()
	{
		int infoId = GameMgr.Instance.ReturnInfoId();
		revivalNum = 0;
		isCompleteKillMonster = false;
		isCompleteStage = false;
		isFirstPass = false;
		_killNum = 0;
		curKillAwardGold = 0;
		PlayerController.Instance.StartRunning();
		TestEnvironment.Instance.StartLoopEnvironment();
		GoalKillNum = Launch.Instance.ScriptableObjectAssetsCtr.stageConfig.GetInfo(infoId).killNum;
	}

	public void CrossFinishLine()
	{
		isCompleteStage = true;
		PlayerController.Instance.CrossFinishLine();
		TestEnvironment.Instance.EndLoopEnvironment();
		// Waits one second before the result dialog; the first-pass check runs before GameMgr
		// advances the level.
		StartCoroutine(WaitShowResultDlg(1f));
		GameMgr.Instance.isPlaying = false;
		SetFirstPassStatue();
		GameMgr.Instance.AddCurLevel();
		PowMgr.Instance.AddPow(3);
	}

	public void KillBossFinishGame()
	{
		isCompleteStage = true;
		PlayerController.Instance.KillBoss("Victory");
		// Waits five seconds: the victory sound plays at 3.5 s and the dialog appears at 5 s.
		StartCoroutine(WaitShowResultDlg(5f));
		GameMgr.Instance.isPlaying = false;
		SetFirstPassStatue();
		isPassBoss = true;
		// Stored before AddCurLevel, so it holds the boss stage just beaten.
		_curPassBossLevel = GameMgr.Instance.ReturnInfoId();
		GameMgr.Instance.AddCurLevel();
		PowMgr.Instance.AddPow(3);
	}

	/// <summary>
	/// Leaves isCompleteStage as StartGame set it (false), so the result plays the failure sound.
	/// </summary>
	public void BossRunAwayGameOver()
	{
		BossBehaviour.Instance.PlayBossRunAwaryAni();
		PlayerController.Instance.KillBoss("Failure");
		StartCoroutine(WaitShowResultDlg(2f));
		GameMgr.Instance.isPlaying = false;
	}

	/// <summary>
	/// Plays the victory or failure sound 1.5 seconds before showing the result dialog, picked by
	/// IsCompleteStage.
	/// </summary>
	private IEnumerator WaitShowResultDlg(float seconds)
	{
		yield return new WaitForSeconds(seconds - 1.5f);
		if (IsCompleteStage)
		{
			SoundSys.Instance.PlaySoundByType(SoundType.Result_Victory);
		}
		else
		{
			SoundSys.Instance.PlaySoundByType(SoundType.Result_Failure);
		}
		yield return new WaitForSeconds(1.5f);
		UIMgr.Instance.ShowDlg(UIDlgId.ResultDlg);
	}

	private IEnumerator Dely(float seconds, Action cb)
	{
		yield return new WaitForSeconds(1f);
		if (cb != null)
		{
			cb();
		}
	}

	public int KillNum
	{
		get
		{
			return _killNum;
		}
	}

	public void AddKillNum()
	{
		_killNum++;
		// The goal flag stays set once reached; extra kills keep adding gold.
		if (_killNum >= GoalKillNum)
		{
			isCompleteKillMonster = true;
		}
		// Gold per kill is looked up by GameMgr.CurLevel and summed for the result screen.
		curKillAwardGold += Launch.Instance.ScriptableObjectAssetsCtr.stageConfig.GetInfo(GameMgr.Instance.CurLevel).killEnemyGold;
		if (OnReshKillNumberAction != null)
		{
			OnReshKillNumberAction();
		}
	}

	/// <summary>
	/// True only while no revive has been used this run; StartGame and GoBackHomeWindow reset the
	/// counter.
	/// </summary>
	public bool isCanRevival
	{
		get
		{
			if (revivalNum == 0)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsCompleteKillNum
	{
		get
		{
			return isCompleteKillMonster;
		}
	}

	public bool IsCompleteStage
	{
		get
		{
			return isCompleteStage;
		}
	}

	public void GameOver(bool _isCompleteStage, bool _isCompleteKillNum = false)
	{
		// Ignores repeat calls once play has stopped, so a second death or collision is not
		// handled twice.
		if (!GameMgr.Instance.isPlaying)
		{
			return;
		}
		isCompleteStage = _isCompleteStage;
		GameMgr.Instance.isPlaying = false;
		PlayerController.Instance.Die();
		if (SceneGen.Instance.GetRoadType == RoadType.normal)
		{
			// On normal roads, the revive panel opens only if the player has passed the first
			// revive point and still has a revive left; otherwise the result dialog follows after
			// 1.5 s.
			if (SceneGen.Instance.roadRevivePos[0].position.z < PlayerController.Instance.transform.position.z && isCanRevival)
			{
				PlayWindow.Instance.OpenRevivePanel();
			}
			else
			{
				StartCoroutine(WaitShowResultDlg_2(1.5f));
			}
		}
		else
		{
			StartCoroutine(WaitShowResultDlg_2(1.5f));
		}
	}

	private IEnumerator WaitShowResultDlg_2(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		UIMgr.Instance.ShowDlg(UIDlgId.ResultDlg);
	}

	public void GoBackHomeWindow(RoadType _type = RoadType.normal)
	{
		revivalNum = 0;
		int infoId = GameMgr.Instance.ReturnInfoId();
		SceneGen.Instance.GenerateRoadClip(infoId);
		PlayerController.Instance.GoBackHomeData();
		CameraFollow.Instance.SetCameraState(CameraFollow.State.normal);
		UIMgr.Instance.ChangeWindow(UIWindowID.Main);
		CleanScene();
	}

	/// <summary>
	/// Returns the fraction of road still ahead, e.g. length 200 and z 50 gives 0.75; returns 0
	/// once the stage is complete.
	/// </summary>
	public float GetCurProgressPercent()
	{
		if (isCompleteStage)
		{
			return 0f;
		}
		float roadLength = SceneGen.Instance.roadLength;
		return (roadLength - PlayerController.Instance.mTrans.position.z) / roadLength;
	}

	/// <summary>
	/// Runs subscriber cleanup first, then removes spawned objects under the dynamic root and any
	/// live boss.
	/// </summary>
	public void CleanScene()
	{
		if (CleanSceneAction != null)
		{
			CleanSceneAction.Invoke();
		}
		SceneGen.Instance.CleanUpDynamicRoot();
		if (Boss.Instance != null)
		{
			Destroy(Boss.Instance.gameObject);
		}
	}

	/// <summary>
	/// Starts a slow-down lasting slowDownTime real seconds; a positive wake-up time arms an
	/// automatic WakeUp once that many seconds remain.
	/// </summary>
	public void SlowDown(float slowDownTime, AnimationCurve cur = null, float _wakeupTime = 0f, Action action = null)
	{
		leftTimeScale = slowDownTime;
		slowDownCurve = cur;
		if (_wakeupTime > 0f)
		{
			autoWakeUp = true;
			autoWakeUpTime = _wakeupTime;
			autoWakeUpAction = action;
		}
	}

	public bool IsAutoWakeUp
	{
		get
		{
			return autoWakeUp;
		}
	}

	public void WakeUp()
	{
		leftTimeScale = 0f;
		Time.timeScale = 1f;
		slowDownCurve = null;
		autoWakeUp = false;
	}

	public bool IsScaleTimeStop
	{
		get
		{
			return isScaleTimeStop;
		}
	}

	/// <summary>
	/// Each frame the remaining time is mapped to a time scale, through the curve or taken
	/// directly, and clamped to 0..1. Without a curve, slowDown 2 gives scale 1 until 1 s is left,
	/// 0.5 at 0.5 s, and 0 at the end. The scale then stays 0 until WakeUp is called, because
	/// updates stop once the remaining time hits zero.
	/// </summary>
	public void UpdateSlowDown()
	{
		if (leftTimeScale <= 0f)
		{
			return;
		}
		leftTimeScale -= RealTime.deltaTime;
		if (leftTimeScale < 0f)
		{
			leftTimeScale = 0f;
		}
		float timeScale = slowDownCurve != null ? slowDownCurve.Evaluate(leftTimeScale) : leftTimeScale;
		if (timeScale > 1f)
		{
			timeScale = 1f;
			// isScaleTimeStop is cleared only here, when the raw value exceeds 1; WakeUp does not
			// reset it.
			isScaleTimeStop = false;
		}
		else if (timeScale < 0f)
		{
			timeScale = 0f;
		}
		if (timeScale <= 0f)
		{
			isScaleTimeStop = true;
		}
		Time.timeScale = timeScale;
		if (autoWakeUp && leftTimeScale < autoWakeUpTime)
		{
			WakeUp();
			if (autoWakeUpAction != null)
			{
				autoWakeUpAction();
			}
		}
	}

	public int GetCurKillAwardGold
	{
		get
		{
			return curKillAwardGold;
		}
	}

	public bool GetIsFirstPass
	{
		get
		{
			return isFirstPass;
		}
	}

	/// <summary>
	/// A first pass on a normal road also updates the pass-level task and grants a key; other road
	/// types only set the flag.
	/// </summary>
	private void SetFirstPassStatue()
	{
		if (GameMgr.Instance.JudgePassCurLevel())
		{
			isFirstPass = true;
			if (SceneGen.Instance.GetRoadType == RoadType.normal)
			{
				TaskMgr.Instance.UpdateTask(TaskType.Pass_Level);
				CurrencyMgr.Instance.AddCurrency(CurrencyType.Key);
			}
		}
		else
		{
			isFirstPass = false;
		}
	}

	public bool IsPassBoss
	{
		get
		{
			return isPassBoss;
		}
		set
		{
			isPassBoss = value;
		}
	}

	public int GetCurPassBossLevel
	{
		get
		{
			return _curPassBossLevel;
		}
	}

	public int FailureNumber
	{
		get
		{
			return failureNumber;
		}
		set
		{
			failureNumber = value;
		}
	}

	public int VictoryNumber
	{
		get
		{
			return victoryNumber;
		}
		set
		{
			victoryNumber = value;
		}
	}

	public bool IsLevelUpGun
	{
		get
		{
			return isLevelUpGun;
		}
		set
		{
			isLevelUpGun = value;
		}
	}

	public bool IsCanShowAD
	{
		get
		{
			return isCanShowAD;
		}
	}

	/// <summary>
	/// Calls made while the countdown is running are ignored; each new start hides ads for the next
	/// 180 seconds.
	/// </summary>
	public void StartCountdown()
	{
		if (isCountDown)
		{
			return;
		}
		Debug.LogError("StartCountdown");
		isCountDown = true;
		isCanShowAD = false;
		countDownTime = 180f;
	}

	private void UpdateCountdown()
	{
		if (isCountDown)
		{
			countDownTime -= Time.deltaTime;
			if (countDownTime <= 0f)
			{
				EndCountdown();
			}
		}
	}

	private void EndCountdown()
	{
		isCountDown = false;
		isCanShowAD = true;
		countDownTime = 0f;
	}
}
