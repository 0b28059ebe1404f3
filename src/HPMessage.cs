using System;
using UnityEngine;

/// <summary>
/// One colour step of the boss health bar: at or below percent (0..1) of its health the bar takes
/// fillColor. PlayWindow lists them from high to low percent.
/// </summary>
[Serializable]
public class HPMessage
{
    [Header("血量百分比")]
    public float percent = 1f;

    [Header("血条颜色")]
    public Color fillColor = Color.white;
}
