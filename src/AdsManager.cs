/*
 * Lazily creates one shared AdsManager. When InitiateAds runs, it stores the AdMob banner plugin
 * and the CallJavaCode component from the GameObject named Controller in static fields. The static
 * banner and ad methods read those fields, so InitiateAds must run before them. ShowAd picks one
 * of seven ad calls at random.
 */
using System;
[Serializable]
public class AdsManager
{
	[System.NonSerialized]
	private static AdsManager instance;

	[System.NonSerialized]
	private static CallJavaCode LeadBoltAdCSharp;

	[System.NonSerialized]
	private static AdMobPlugin admob;

	private AdsManager()
	{
		Console.WriteLine("AdsManager Constructor >>>>>>>>>>>>>");
	}

	public static AdsManager GetInstance()
	{
		Console.WriteLine("AdsManager GetInstance >>>>>>>>>>>");
		if (instance == null)
		{
			instance = new AdsManager();
		}
		return instance;
	}

	public virtual void OnEnable()
	{
		Console.WriteLine("Ads OnEnable");
	}

	public virtual void InitiateAds()
	{
		UnityEngine.Debug.Log("Ads  *************************** 0 ");
		UnityEngine.GameObject cObject = UnityEngine.GameObject.Find("Controller");
		// The component is fetched by its type name as a string, then cast.
		admob = (AdMobPlugin)cObject.GetComponent("AdMobPlugin");
		admob.CreateBanner("YOUR_ADMOB_PUBLISHER_ID", AdMobPlugin.AdSize.BANNER, true);
		admob.RequestAd();
		UnityEngine.Debug.Log("Ads  *************************** 1 ");
		Chartboost.CBBinding.init();
		UnityEngine.Debug.Log("Ads  *************************** 2 ");
		LeadBoltAdCSharp = (CallJavaCode)cObject.transform.GetComponent("CallJavaCode");
	}

	public static void ShowBannerAd()
	{
		admob.ShowBanner();
	}

	public static void HideBannerAd()
	{
		admob.HideBanner();
	}

	public static void ShowAd()
	{
		// Integer Range excludes its upper bound, so this yields 1 to 7, one value per case, each
		// equally likely.
		int cAdsType = UnityEngine.Random.Range(1, 8);
		switch (cAdsType)
		{
			case 1:
				{
					LeadBoltAdCSharp.ShowAlertAd();
					break;
				}
			case 2:
				{
					LeadBoltAdCSharp.ShowOfferWallAd();
					break;
				}
			case 3:
				{
					LeadBoltAdCSharp.PlayAudioAd();
					break;
				}
			case 4:
				{
					LeadBoltAdCSharp.PlayInterstitialAd();
					break;
				}
			case 5:
				{
					// The default location is cached and then shown in the same call.
					Chartboost.CBBinding.cacheInterstitial("default");
					Chartboost.CBBinding.showInterstitial("default");
					break;
				}
			case 6:
				{
					Chartboost.CBBinding.cacheMoreApps();
					Chartboost.CBBinding.showMoreApps();
					break;
				}
			case 7:
				{
					AirScript.startAirSmartWallAd();
					break;
				}
		}
	}
}
