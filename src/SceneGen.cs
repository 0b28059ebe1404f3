/*
 * Builds the track the run happens on: it caches the lane centres, turns the inspector prefab
 * lists into per-type lookup tables, and places the road clip for a stage. Awake reads the road
 * and stage configs from Launch and records lane positions, so Launch must be ready first. Start
 * then fills the tables and builds the road for GameMgr's current stage. Every GenerateRoadClip
 * overload resolves a road object from config and passes it to the GameObject overload. That
 * overload replaces the current clip and updates roadLength, roadRevivePos and the road type,
 * which SceneControl reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SceneGen : MonoBehaviour
{
	public static SceneGen Instance;

	[Header("角色落地（开始跑）的点")]
	public Transform StartPosTransform;

	[Header("指向每条道的中心位置")]
	[SerializeField]
	private List<Transform> listLaneTransform;

	/// <summary>
	/// A snapshot of the lane centres taken in Awake; lane transforms moved later are not reflected
	/// here.
	/// </summary>
	public static List<Vector3> listLane;

	[Header("场景重力值")]
	public float Gravity = 45f;

	private RoadClipListConfig roadListConfig;

	private StageConfig stageConfig;

	public RoadClip curRoadClip;

	private RoadType _roadType = RoadType.Guide;

	/// <summary>
	/// Local z of the current clip's end marker, used by SceneControl for progress and revive
	/// checks.
	/// </summary>
	public float roadLength = 1f;

	[Header("生成赛道相对位置")]
	public float roadRelativePos_Y = 50f;

	[Header("切换赛道的时间")]
	public float changeRoadTime = 1f;

	private float curTime;

	public static float LaneWidth = 3f;

	[Header("怪物预设列表")]
	public MonsterStruct[] spawnerStruct;

	[HideInInspector]
	public Dictionary<MonsterType, GameObject> dicMonster = new Dictionary<MonsterType, GameObject>();

	[Header("障碍物预设列表")]
	public ObstacleStruct[] obstacleStructs;

	[HideInInspector]
	public Dictionary<ObstacleType, GameObject> dicObstacle = new Dictionary<ObstacleType, GameObject>();

	[Header("道具预设列表")]
	public PropStruct[] propStructs;

	[HideInInspector]
	public Dictionary<PropType, GameObject> dicProp = new Dictionary<PropType, GameObject>();

	public Transform dynamicRoot;

	[Header("赛道上的复活点")]
	public Transform[] roadRevivePos;

	[Header("Boss预设列表")]
	public GameObject[] bossPrefabs;

	[Header("Boss地图的预设")]
	public GameObject[] bossMapPrefabs;

	[Header("火球Buff")]
	public GameObject fireBallPrefab;

	[Header("冲击波")]
	public GameObject shockWavePrefab;

	[Serializable]
	public class MonsterStruct
	{
		public MonsterType type;

		public GameObject prefab;
	}

	[Serializable]
	public class ObstacleStruct
	{
		public ObstacleType type;

		public GameObject prefab;
	}

	[Serializable]
	public class PropStruct
	{
		public PropType type;

		public GameObject prefab;
	}

	/// <summary>
	/// Copies each lane transform's world position in list order, so the lane index matches the
	/// inspector order.
	/// </summary>
	private void CheckLane()
	{
		listLane = new List<Vector3>();
		foreach (Transform item in listLaneTransform)
		{
			listLane.Add(item.position);
		}
	}

	private void Awake()
	{
		Instance = this;
		roadListConfig = Launch.Instance.ScriptableObjectAssetsCtr.roadListConfig;
		stageConfig = Launch.Instance.ScriptableObjectAssetsCtr.stageConfig;
		CheckLane();
	}

	private void Start()
	{
		InitData();
	}

	private void Update()
	{
	}

	public void InitData()
	{
		InitDicMonster();
		InitDicObstacle();
		InitDicProp();
		GenerateRoadClip(GameMgr.Instance.ReturnInfoId());
	}

	/// <summary>
	/// Looks up the road name and type for a normal stage; the type is set after the clip is
	/// placed.
	/// </summary>
	public void GenerateRoadClip(int stageId, bool isSwitch = false)
	{
		GameObject roadClip = roadListConfig.GetRoadClip(stageConfig.GetInfo(stageId).roadName);
		GenerateRoadClip(roadClip, isSwitch);
		_roadType = stageConfig.GetInfo(stageId).roadType;
	}

	/// <summary>
	/// Builds a special road chosen by type and index, setting the road type before placing the
	/// clip.
	/// </summary>
	public void GenerateRoadClip(RoadType _type, int index, bool isSwitch = false)
	{
		GameObject roadClip = roadListConfig.GetRoadClip(stageConfig.GetSpecialRoadInfo(_type, index).roadName);
		_roadType = _type;
		GenerateRoadClip(roadClip, isSwitch);
	}

	/// <summary>
	/// Reparents the clip and resets its local transform, then destroys the previous clip, so only
	/// one road exists. roadLength and roadRevivePos are taken from the new clip's end marker and
	/// revive points.
	/// </summary>
	public void GenerateRoadClip(GameObject _roadClip, bool _isSwitch = false)
	{
		_roadClip.transform.SetParent(transform);
		_roadClip.transform.localPosition = Vector3.zero;
		_roadClip.transform.localEulerAngles = Vector3.zero;
		_roadClip.transform.localScale = Vector3.one;
		_roadClip.SetActive(true);
		if (curRoadClip != null)
		{
			Destroy(curRoadClip.gameObject);
		}
		curRoadClip = _roadClip.GetComponent<RoadClip>();
		roadLength = curRoadClip.endPosTf.localPosition.z;
		roadRevivePos = curRoadClip.revivePos;
	}

	/// <summary>
	/// Lowers the current clip towards -roadRelativePos_Y, then destroys it and starts the entry
	/// animation. With the default of 50, the loop ends once y reaches -49.
	/// </summary>
	private IEnumerator RoadClipAnimation(GameObject _roadClip)
	{
		yield return null;
		if (curRoadClip != null)
		{
			curTime = 0f;
			while (curRoadClip.transform.localPosition.y > -(roadRelativePos_Y - 1f))
			{
				curTime += Time.deltaTime;
				// The Lerp factor grows with elapsed time over changeRoadTime, so the clip reaches
				// its target by the time the factor reaches 1.
				curRoadClip.transform.localPosition = Vector3.Lerp(curRoadClip.transform.localPosition, Vector3.down * roadRelativePos_Y, curTime / changeRoadTime);
				yield return null;
			}
			Destroy(curRoadClip.gameObject);
			StartCoroutine(RoadClipAnimation_Enter(_roadClip));
		}
		else
		{
			StartCoroutine(RoadClipAnimation_Enter(_roadClip));
		}
	}

	/// <summary>
	/// Places the new clip roadRelativePos_Y below its normal position and waits 0.3 s. It then
	/// raises the clip until y is above -1 and snaps it to exactly zero.
	/// </summary>
	private IEnumerator RoadClipAnimation_Enter(GameObject _roadClip)
	{
		_roadClip.transform.SetParent(transform);
		_roadClip.transform.localPosition = Vector3.down * roadRelativePos_Y;
		_roadClip.transform.localEulerAngles = Vector3.zero;
		_roadClip.transform.localScale = Vector3.one;
		_roadClip.SetActive(true);
		curRoadClip = _roadClip.GetComponent<RoadClip>();
		roadLength = curRoadClip.endPosTf.localPosition.z;
		yield return new WaitForSeconds(0.3f);
		curTime = 0f;
		while (curRoadClip.transform.localPosition.y < -1f)
		{
			curTime += Time.deltaTime;
			curRoadClip.transform.localPosition = Vector3.Lerp(curRoadClip.transform.localPosition, Vector3.zero, curTime / changeRoadTime);
			yield return null;
		}
		curRoadClip.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Keeps the first prefab listed for each monster type; later duplicates and repeat calls do
	/// not overwrite it.
	/// </summary>
	public void InitDicMonster()
	{
		for (int i = 0; i < spawnerStruct.Length; i++)
		{
			if (!dicMonster.ContainsKey(spawnerStruct[i].type))
			{
				dicMonster[spawnerStruct[i].type] = spawnerStruct[i].prefab;
			}
		}
	}

	/// <summary>
	/// Keeps only the first prefab for each obstacle type, in the same way as the monster table.
	/// </summary>
	public void InitDicObstacle()
	{
		for (int i = 0; i < obstacleStructs.Length; i++)
		{
			if (!dicObstacle.ContainsKey(obstacleStructs[i].type))
			{
				dicObstacle[obstacleStructs[i].type] = obstacleStructs[i].prefab;
			}
		}
	}

	/// <summary>
	/// Keeps only the first prefab for each prop type, in the same way as the other tables.
	/// </summary>
	public void InitDicProp()
	{
		for (int i = 0; i < propStructs.Length; i++)
		{
			if (!dicProp.ContainsKey(propStructs[i].type))
			{
				dicProp[propStructs[i].type] = propStructs[i].prefab;
			}
		}
	}

	public RoadType GetRoadType
	{
		get
		{
			return _roadType;
		}
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the children can be destroyed while
	/// the loop walks over them.
	/// </summary>
	public void CleanUpDynamicRoot()
	{
		foreach (Transform item in dynamicRoot)
		{
			Destroy(item.gameObject);
		}
	}
}
