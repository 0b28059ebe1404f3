using UnityEngine;

/// <summary>
/// Shows the windows, dialogs and tips. Each array is indexed by its id's number (UIWindowID,
/// UIDlgId, UITipId) and filled by the scene; a slot left empty is skipped.
/// </summary>
public class UIMgr : MonoBehaviour
{
    public static UIMgr Instance;

    [Header("界面，下标为UIWindowID")]
    public GameObject[] windows;
    [Header("弹框，下标为UIDlgId")]
    public GameObject[] dlgs;
    [Header("提示，下标为UITipId")]
    public GameObject[] tips;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Closes every dialog and tip and the other windows, then shows this window. The closing comes
    /// first, so dialogs the new window opens in its OnEnable stay open.
    /// </summary>
    public void ChangeWindow(UIWindowID id)
    {
        SetAllActive(dlgs, false);
        SetAllActive(tips, false);
        for (int i = 0; i < windows.Length; i++)
        {
            if (i != (int)id && windows[i] != null)
            {
                windows[i].SetActive(false);
            }
        }
        SetActive(windows, (int)id);
    }

    public void ShowDlg(UIDlgId id)
    {
        SetActive(dlgs, (int)id);
    }

    /// <summary>
    /// Shows the tip, then hands it the values through the message OnShowTip(Params) on its
    /// components; a tip without that method ignores them.
    /// </summary>
    public void ShowTip(UITipId id, Params p = null)
    {
        GameObject tip = SetActive(tips, (int)id);
        if (tip != null && p != null)
        {
            tip.SendMessage("OnShowTip", p, SendMessageOptions.DontRequireReceiver);
        }
    }

    private GameObject SetActive(GameObject[] array, int index)
    {
        if (array == null || index < 0 || index >= array.Length || array[index] == null)
        {
            return null;
        }
        array[index].SetActive(true);
        return array[index];
    }

    private void SetAllActive(GameObject[] array, bool isActive)
    {
        if (array == null)
        {
            return;
        }
        foreach (var go in array)
        {
            if (go != null)
            {
                go.SetActive(isActive);
            }
        }
    }
}
