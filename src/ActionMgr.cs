using UnityEngine;

/// <summary>
/// Shared hub of UI event delegates. A field stays null until something subscribes with +=, so
/// callers must check for null before invoking.
/// </summary>
public class ActionMgr
{
    /// <summary>
    /// 换皮肤皮肤
    /// </summary>
    public System.Action OnChangeSkinRefreshAction;
    /// <summary>
    /// 切换手枪
    /// </summary>
    public System.Action<int> OnChangeGunAction;
    /// <summary>
    /// 升级
    /// </summary>
    public System.Action OnLevelUpAction;
    /// <summary>
    /// 随机起始关
    /// </summary>
    public System.Action<bool> OnSelectLevelAction;
    /// <summary>
    /// 手枪界面滑动位置变动
    /// </summary>
    public System.Action<int> OnGunPageChangeAction;
    /// <summary>
    /// 皮肤界面滑动位置变动
    /// </summary>
    public System.Action<int> OnSkinPageChangeAction;
    /// <summary>
    /// 购买手枪触发事件
    /// </summary>
    public System.Action<int> OnBuyGunAction;
    /// <summary>
    /// 签到事件
    /// </summary>
    public System.Action OnSignInRefreshAction;
    /// <summary>
    /// 刷新钥匙
    /// </summary>
    public System.Action OnRefreshKeyImageAction;

    #region 事件
    private static ActionMgr _instance;
    /// <summary>
    /// Created on first access and kept for the rest of the process.
    /// </summary>
    public static ActionMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ActionMgr();
            }
            return _instance;
        }
    }
    #endregion
}
