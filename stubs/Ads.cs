// Stand-in for the ad SDKs: Heyzap (start, back press, interstitials), MoPub's banner and AdColony's
// zone type. No ad network is reached: ads are cached, shown and closed here, and logged.
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;
	internal static bool adShown;

	// Starting fetches the default interstitial, as the SDK does.
	public static void start(string publisherId, int options)
	{
		Debug.Log("Heyzap started");
		HZInterstitialAd.fetch("default");
	}

	// A back press closes an ad that is shown.
	public static bool onBackPressed()
	{
		bool wasShown = adShown;
		if (adShown)
			Debug.Log("ad closed");
		adShown = false;
		return wasShown;
	}
}

public static class HZInterstitialAd
{
	static readonly HashSet<string> cached = new HashSet<string>();

	public static void fetch(string tag) { cached.Add(tag); }

	public static bool isAvailable(string tag) { return cached.Contains(tag); }

	// Shows the ad cached for the tag, else the default one, and uses it up.
	public static void show(string tag)
	{
		if (!cached.Remove(tag) && !cached.Remove("default"))
			return;
		HeyzapAds.adShown = true;
		Debug.Log("interstitial shown: " + tag);
	}
}

public enum MoPubAdPlacement { BottomCenter }

public static class MoPubAndroid
{
	public static void createBanner(string adUnitId, MoPubAdPlacement position) { Debug.Log("banner created: " + adUnitId); }
	public static void hideBanner(bool shouldHide) { Debug.Log(shouldHide ? "banner hidden" : "banner shown"); }
}

public enum ADCVideoZoneType { None }
