/*
 * The contract an SDK backend implements for ads, statistics, vibration, sharing, payment and
 * level start, finish and failure reporting.
 */
namespace SDKs
{
	public interface IBaseSDK
	{
		void ShowAd(AdType adType, string adId);
		void HideAd(AdType adType);

		void DoStatistics(string id, string eventName);

		void DoVibration(int time);

		void DoShare(string msgs);

		void DoPay(string payId);

		void DoStartLevel(string level);
		void DoFinishLevel(string level);
		void DoFailLevel(string level);
	}
}
