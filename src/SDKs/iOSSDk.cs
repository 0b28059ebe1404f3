/*
 * Implements IBaseSDK for iOS with empty bodies in every method and in the constructor, so ad,
 * statistics, level, share and payment calls made through this type return at once and have no
 * effect.
 */
using BestHTTP;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography.X509Certificates;
using ByteDance.Union;
namespace SDKs
{
    /// <summary>
    /// ios平台下的SDK控制：用于处理一些ios的独特控制
    /// </summary>
    public class iOSSDk : IBaseSDK
    {
        AdNative adNative;
        Example ex;
        internal iOSSDk(Example examplex)
        {

        }

        /// <summary>
        /// No callback is taken or invoked here.
        /// </summary>
        public void ShowAd(AdType adType, string adId)
        {
        }
        public void HideAd(AdType adType)
        {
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

        public void DoStatistics(string id, string eventName)
        {
        }

        public void DoStartLevel(string level)
        {
        }

        public void DoFinishLevel(string level)
        {
        }

        public void DoFailLevel(string level)
        {
        }
    }
}
