// Stand-ins for the ad SDKs: AdMob's plug-in (AdMobPlugin), LeadBolt's CallJavaCode, Chartboost's CBBinding and
// Airpush's AirScript. No ad service is rebuilt: each call prints what was asked of it.
using UnityEngine;

public class AdMobPlugin : MonoBehaviour
{
	public enum AdSize { BANNER }

	/// <summary>
	/// The publisher ID and the option are ignored here; only the size is logged.
	/// </summary>
	public void CreateBanner(string publisherId, AdSize size, bool option) { Debug.Log("[ad] AdMob CreateBanner " + size); }
	public void RequestAd() { Debug.Log("[ad] AdMob RequestAd"); }
	public void ShowBanner() { Debug.Log("[ad] AdMob ShowBanner"); }
	public void HideBanner() { Debug.Log("[ad] AdMob HideBanner"); }
}

public class CallJavaCode : MonoBehaviour
{
	public void ShowAlertAd() { Debug.Log("[ad] LeadBolt ShowAlertAd"); }
	public void ShowOfferWallAd() { Debug.Log("[ad] LeadBolt ShowOfferWallAd"); }
	public void PlayAudioAd() { Debug.Log("[ad] LeadBolt PlayAudioAd"); }
	public void PlayInterstitialAd() { Debug.Log("[ad] LeadBolt PlayInterstitialAd"); }
}

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init() { Debug.Log("[ad] Chartboost init"); }
		public static void cacheInterstitial(string location) { Debug.Log("[ad] Chartboost cacheInterstitial " + location); }
		public static void showInterstitial(string location) { Debug.Log("[ad] Chartboost showInterstitial " + location); }
		public static void cacheMoreApps() { Debug.Log("[ad] Chartboost cacheMoreApps"); }
		public static void showMoreApps() { Debug.Log("[ad] Chartboost showMoreApps"); }
	}
}

public static class AirScript
{
	public static void startAirSmartWallAd() { Debug.Log("[ad] Airpush startAirSmartWallAd"); }
}
