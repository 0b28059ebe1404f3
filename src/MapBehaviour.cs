using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level map: the points of the route the map camera travels along, in order, and the level
/// markers placed on it. Markers take the levels firstLevel, firstLevel + 1, ... in list order. They
/// are set up each time the map object is enabled, before the map camera's first refresh reaches
/// them, and again whenever the highest level changes, so a new unlock shows on the map.
/// </summary>
public class MapBehaviour : MonoBehaviour
{
    public static MapBehaviour Instance;

    [Header("路线上的点（按顺序）")]
    public List<Transform> routePoints;

    [Header("关卡标记（按关卡顺序）")]
    public List<LevelEventClick> levelEvents;

    [Header("第一个标记的关卡")]
    public int firstLevel = 1;

    [Header("路线两端给相机留出的点数")]
    public int intervalLength = 3;

    private int shownHeightestLevel;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        InitLevelEvents();
    }

    private void Update()
    {
        if (shownHeightestLevel != GameMgr.Instance.HeightestLevel)
        {
            InitLevelEvents();
        }
    }

    private void InitLevelEvents()
    {
        shownHeightestLevel = GameMgr.Instance.HeightestLevel;
        for (int i = 0; i < levelEvents.Count; i++)
        {
            levelEvents[i].InitData(firstLevel + i);
        }
    }

    /// <summary>
    /// World positions of the route points, first to last.
    /// </summary>
    public List<Vector3> GetRoutePosition()
    {
        List<Vector3> list = new List<Vector3>();
        foreach (Transform point in routePoints)
        {
            list.Add(point.position);
        }
        return list;
    }

    /// <summary>
    /// How many route points the map camera keeps clear of each end of the route.
    /// </summary>
    public int GetIntervalLength()
    {
        return intervalLength;
    }

    /// <summary>
    /// Index of the route point nearest to that level's marker. A level past the last marker takes
    /// the last marker, one before the first takes the first.
    /// </summary>
    public int GetCurRouteId(int level)
    {
        if (levelEvents.Count == 0 || routePoints.Count == 0)
        {
            return 0;
        }
        int markerIndex = Mathf.Clamp(level - firstLevel, 0, levelEvents.Count - 1);
        Vector3 markerPos = levelEvents[markerIndex].transform.position;
        int best = 0;
        float bestDistance = float.MaxValue;
        for (int i = 0; i < routePoints.Count; i++)
        {
            float distance = (routePoints[i].position - markerPos).sqrMagnitude;
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = i;
            }
        }
        return best;
    }
}
