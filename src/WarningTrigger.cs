/*
 * Fires once, on the first trigger entry by a collider on the player layer. It shows the warning
 * UI, plays the boss warning sound and switches the environment. isTrigger then blocks any repeat
 * for this component.
 */
using UnityEngine;

public class WarningTrigger : MonoBehaviour {

    private bool isTrigger;
    /// <summary>
    /// 碰撞检測
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer != Layer.Player) {
            return;
        }

        if (isTrigger) {
            return;
        }
        PlayWindow.Instance.SetWarningActive(true);
        SoundSys.Instance.PlaySoundByType(SoundType.BossWarning);
        EnvironmentMgr.Instance.SetBossEnviroment();
        isTrigger = true;
    }



}
