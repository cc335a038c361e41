// Stand-in of the AdMob plugin: banners and interstitials kept in memory. No ad is fetched or drawn;
// an interstitial is loaded as soon as it is asked for.
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER }

public enum GADInAppResolution { RESOLUTION_SUCCESS }

public class GoogleMobileAdBanner
{
	public int id;

	public bool IsVisible { get; private set; }

	public void Show () { IsVisible = true; }
	public void Hide () { IsVisible = false; }
	public void Refresh () { }
	public void SetBannerPosition (TextAnchor anchor) { }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	/// <summary>The banners made and not destroyed, oldest first.</summary>
	public List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();
	public bool interstitialLoaded;
	public int interstitialsShown;
	int nextBannerId = 1;

	public void Init (string bannersUnitId) { }

	public void SetInterstisialsUnitID (string unitId) { }

	public GoogleMobileAdBanner CreateAdBanner (TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner { id = nextBannerId++ };
		banners.Add(banner);
		return banner;
	}

	public GoogleMobileAdBanner CreateAdBanner (int x, int y, GADBannerSize size) { return CreateAdBanner(TextAnchor.UpperLeft, size); }

	public void DestroyBanner (int id) { banners.RemoveAll(b => b.id == id); }

	public void LoadInterstitialAd ()
	{
		interstitialLoaded = true;
		dispatch("on_interstitial_ad_loaded");
	}

	/// <summary>Shows the loaded interstitial, if there is one; each load is shown once.</summary>
	public void ShowInterstitialAd ()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		interstitialsShown++;
		dispatch("on_interstitial_ad_opened");
	}

	/// <summary>Loads an interstitial and shows it once loaded.</summary>
	public void StartInterstitialAd ()
	{
		LoadInterstitialAd();
		ShowInterstitialAd();
	}

	public void RecordInAppResolution (GADInAppResolution resolution) { }
}
