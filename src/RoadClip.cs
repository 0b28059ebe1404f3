using UnityEngine;

/// <summary>
/// Sits on the root of every road prefab. SceneGen reads the road length from endPosTf's local z
/// and hands revivePos to SceneControl and PlayerController, so both must be set on the prefab.
/// </summary>
public class RoadClip : MonoBehaviour
{
    [Header("赛道终点")]
    public Transform endPosTf;

    [Header("赛道上的复活点（按z从小到大）")]
    public Transform[] revivePos;
}
