using UnityEngine;

/// <summary>
/// Base of the skin list items. Its enums name the three kinds of skin and the ways a skin is got.
/// </summary>
public class SkinBaseItem : MonoBehaviour
{
    /// <summary>
    /// 皮肤类型：角色、枪、枪口拖尾
    /// </summary>
    public enum SkinType
    {
        PlayBody,
        Gun,
        Trailing,
    }

    /// <summary>
    /// 获取方式. The values are the tables' getSkinType column, so renumbering breaks the tables.
    /// </summary>
    public enum GetSkinType
    {
        Vedio = 1,      //看视频解锁
        Gold = 2,       //金币购买
        PassLevel = 3,  //通关解锁
    }
}
