/*
 * Sets up ads. Heyzap starts in Awake, which runs before Start creates a bottom-centre MoPub
 * banner whose ad unit depends on whether the screen diagonal marks the device as a tablet. Static
 * helpers let other scripts fetch and show Heyzap interstitials by location and switch the banner
 * on or off.
 */
using UnityEngine;

public class ADCVideoZone
{
	public ADCVideoZoneType zoneType;
	public string zoneId = string.Empty;
	public ADCVideoZone (string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}
}

public class AdController : MonoBehaviour
{
	public bool autorotateAds = true;
	public bool isLandscape = true;

	/** Initializer called when the instantiated object
	has fully loaded */
	void Awake ()
	{
		HeyzapAds.start("HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
	}

	/** Another initializer called when the script starts
	*/
	void Start ()
	{
		if (isTablet ()) {
			MoPubAndroid.createBanner ("MOPUB_TABLET_BANNER_AD_UNIT_ID", MoPubAdPlacement.BottomCenter); 
		} else {
			MoPubAndroid.createBanner ("MOPUB_PHONE_BANNER_AD_UNIT_ID", MoPubAdPlacement.BottomCenter); 

		}
		
	}

	public void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) && HeyzapAds.onBackPressed ()) {
			return;
		}

	}

	public static void CacheInterstitialAd (string location)
	{
		HZInterstitialAd.fetch (location);
	
	}

	public static void ShowInterstitialAd (string location)
	{			
		if (HZInterstitialAd.isAvailable ("default")) {

			HZInterstitialAd.show (location);
		}
	}
	
	public static bool isTablet ()
	{
		float dpi = Screen.dpi;
		// A non-positive dpi would make the inch sizes meaningless, so 264 is assumed instead.
		if (dpi <= 0)
			dpi = 264;
		float widthInches = Screen.width / dpi;
		float heightInches = Screen.height / dpi;
		float inches = Mathf.Sqrt (Mathf.Pow (widthInches, 2) + Mathf.Pow (heightInches, 2));
		// For example, 2048x1536 at 264 dpi gives 7.76 by 5.82 inches, a 9.7 inch diagonal, so it
		// counts as a tablet. 1080x1920 at 440 dpi gives about 5 inches, so it counts as a phone.
		return inches >= 7.1f;
	}
	
		public static void ShowBannerAd (bool on)
		{
			// The flag is inverted before the call, so passing true shows the banner and false
			// hides it.
			MoPubAndroid.hideBanner(!on);
			
		}
}
