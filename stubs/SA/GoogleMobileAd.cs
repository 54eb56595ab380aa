// Stand-in for the Stan's Assets Android plug-in's AdMob ads (not the service; shows no ad): loading
// makes an interstitial ready, showing uses it up, and a banner keeps whether it is shown.
using UnityEngine;

public enum GADBannerSize
{
	SMART_BANNER,
}

public class GoogleMobileAdBanner
{
	public bool ShowOnLoad = true;
	public bool shown;

	public void Show()
	{
		shown = true;
	}

	public void Hide()
	{
		shown = false;
	}
}

public static class GoogleMobileAd
{
	public static int interstitialsShown;
	public static GoogleMobileAdBanner banner;

	public static bool IsInterstitialReady { get; private set; }

	public static void Init()
	{
	}

	public static void SetBannersUnitID(string android, string ios, string wp8)
	{
	}

	public static void SetInterstisialsUnitID(string android, string ios, string wp8)
	{
	}

	public static void LoadInterstitialAd()
	{
		IsInterstitialReady = true;
	}

	public static void ShowInterstitialAd()
	{
		if (IsInterstitialReady)
		{
			IsInterstitialReady = false;
			interstitialsShown++;
		}
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		banner = new GoogleMobileAdBanner();
		return banner;
	}
}
