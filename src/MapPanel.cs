/*
 * Shows current gold when the map panel is enabled; it does not update afterward.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPanel : MonoBehaviour
{
    [Header("金币")]
    public Text goldText;
    private void OnEnable()
    {
        goldText.text = CurrencyMgr.Instance.GetGold.ToString();
    }
}
