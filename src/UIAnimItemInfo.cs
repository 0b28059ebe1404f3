using System;
using UnityEngine;

/// <summary>
/// Settings of one UIAnimPool burst: the icon prefab, the target it flies into, how many icons,
/// and the range of the ring radius (in canvas units) they spread to first.
/// </summary>
[Serializable]
public class UIAnimItemInfo
{
    [Header("飞行的图标")]
    public GameObject itemPrefab;

    [Header("终点")]
    public GameObject endPositionGo;

    [Header("数量")]
    public int num = 10;

    [Header("扩散半径")]
    public float radiusMin = 50f;
    public float radiusMax = 200f;
}
