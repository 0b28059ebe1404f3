/*
 * Declares an empty serializable SkinInfo and an empty SkinConfig, neither with any members.
 */
using System;
using UnityEngine;

[Serializable]
public class SkinInfo
{

}
public class SkinConfig
{

}
