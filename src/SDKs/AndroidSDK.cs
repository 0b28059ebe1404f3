/*
 * Forwards ad, statistics and level-progress calls from the game to a static Java class on Android
 * through Unity's AndroidJavaClass bridge. Each forwarding method checks the Java class handle and
 * does nothing when it is null. Ad types cross the bridge as the enum member's name string.
 * Vibration, sharing and payment have empty bodies here.
 */
using BestHTTP;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography.X509Certificates;
using ByteDance.Union;

namespace SDKs
{
    /// <summary>
    /// Android平台下的SDK控制：用于处理一些Android的独特控制
    /// </summary>
    public class AndroidSDK : IBaseSDK
    {
        private AndroidJavaClass sdkControl;
        private AndroidJavaClass sdkDevice;
        internal AndroidSDK()
        {
            // The handle is created once here, and every later CallStatic goes through it.
            sdkControl = new AndroidJavaClass("com.cloud.sdk.controls.SDKController");
        }

        public void DoStatistics(string id, string eventName)
        {
            if (sdkControl != null)
            {
                // CallStatic resolves a static Java method by this name with two string arguments,
                // so the name and argument order must match the Java side.
                sdkControl.CallStatic("uMStatistics", id, eventName);
            }
        }
        /// <summary>
        /// 隐藏xx广告
        /// </summary>
        public void HideAd(AdType adType)
        {
            if (sdkControl != null)
            {
                // ToString sends the enum member's name, so AdType.VIDEO arrives on the Java side
                // as "VIDEO".
                sdkControl.CallStatic("hideAd", adType.ToString());
            }
        }
        /// <summary>
        /// 显示广告
        /// </summary>
        public void ShowAd(AdType adType, string adId)
        {
            if (sdkControl != null)
            {
                sdkControl.CallStatic("showAd", adType.ToString(), adId);
            }
        }

        public void DoVibration(int time)
        {
        }

        public void DoShare(string msgs)
        {
        }

        public void DoPay(string payId)
        {
        }

        public void DoStartLevel(string level)
        {
            if (sdkControl != null)
            {
                sdkControl.CallStatic("uMStartLevel", level);
            }
        }

        public void DoFinishLevel(string level)
        {
            if (sdkControl != null)
            {
                sdkControl.CallStatic("uMFinishLevel", level);
            }
        }

        public void DoFailLevel(string level)
        {
            if (sdkControl != null)
            {
                sdkControl.CallStatic("uMFailLevel", level);
            }
        }
    }
}
