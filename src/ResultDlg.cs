using UnityEngine;

/// <summary>
/// The result screen after a stage. The result model plays the outcome when it shows; closing it
/// pays the kill award, counts the win or the failure, ends a gun trial and goes home.
/// </summary>
public class ResultDlg : MonoBehaviour
{
    private void OnEnable()
    {
        UIShowModeSys.Instance.PlayResultModeAnimation(SceneControl.Instance.IsCompleteStage);
    }

    /// <summary>
    /// The counts are raised before going home, where MainWindow reads them to offer the gun trial
    /// or the victory video dialog.
    /// </summary>
    public void Btn_OnExitClick()
    {
        int gold = SceneControl.Instance.GetCurKillAwardGold;
        if (gold > 0)
        {
            CurrencyMgr.Instance.AddCurrency(CurrencyType.Gold, gold);
            UIAnimPool.Instance.ResultCreateGoldEffect(Vector3.zero);
        }
        if (SceneControl.Instance.IsCompleteStage)
        {
            SceneControl.Instance.VictoryNumber++;
        }
        else
        {
            SceneControl.Instance.FailureNumber++;
        }
        // A trial gun is not saved, so re-reading the saved skins puts the player's own gun back.
        SkinMgr.Instance.ReturnSkinDataId();
        SkinSys.Instance.SetSinComponent(SkinBaseItem.SkinType.Gun);
        gameObject.SetActive(false);
        SceneControl.Instance.GoBackHomeWindow();
    }
}
