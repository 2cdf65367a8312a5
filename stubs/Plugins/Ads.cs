// Stand-in for the Burstly, ChartBoost and Heyzap ad plugin wrappers (not the real plugins): no ads; each call prints what it was asked, and no event fires by itself.
using System;
using UnityEngine;

public class BurstlyAndroid
{
	public static void showADBanner() { Debug.Log("Burstly: showADBanner"); }
	public static void hideADBanner() { Debug.Log("Burstly: hideADBanner"); }
	public static void showActivity() { Debug.Log("Burstly: showActivity"); }
	public static void hideActivity() { Debug.Log("Burstly: hideActivity"); }
	public static void showInterstitial() { Debug.Log("Burstly: showInterstitial"); }
	public static void showOffers() { Debug.Log("Burstly: showOffers"); }
	public static void logEvent(string eventName) { Debug.Log("Burstly: logEvent " + eventName); }
}

public class BurstlyManager : MonoBehaviour
{
	public static event Action<int> BallanceUpdatedEventSuccess;
	public static event Action BallilandInstalledTrue;
	public static event Action InterstitialSuccessEvent;

	// The receivers below are called only by tests: the native plugin is not here.
	public static void ballanceUpdated(string balance)
	{
		if (BallanceUpdatedEventSuccess != null) BallanceUpdatedEventSuccess(int.Parse(balance));
	}

	public static void ballilandInstalled()
	{
		if (BallilandInstalledTrue != null) BallilandInstalledTrue();
	}

	public static void interstitialSucceeded()
	{
		if (InterstitialSuccessEvent != null) InterstitialSuccessEvent();
	}
}

public class ChartBoostAndroid
{
	public static void init(string appId, string appSignature) { Debug.Log("ChartBoost: init " + appId); }
	public static void cacheInterstitial(string location = null) { Debug.Log("ChartBoost: cacheInterstitial " + (location ?? "default")); }
	/// <summary>
	/// Always answers no, where the real plugin reports whether an interstitial is cached for that
	/// location, so a caller that shows only cached interstitials never shows one here.
	/// </summary>
	public static bool hasCachedInterstitial(string location) { Debug.Log("ChartBoost: hasCachedInterstitial " + (location ?? "default") + ": no"); return false; }
	public static void showInterstitial(string location) { Debug.Log("ChartBoost: showInterstitial " + (location ?? "default")); }
}

public class HeyzapLib
{
	public const int FLAG_NO_NOTIFICATION = 1 << 23;
	public const int FLAG_NO_HEYZAP_INSTALL_SPLASH = 1 << 24;

	public static void setFlags(int flags) { Debug.Log("Heyzap: setFlags " + flags); }
	public static void load(int flags) { Debug.Log("Heyzap: load " + flags); }
	public static void enableAds() { Debug.Log("Heyzap: enableAds"); }
	public static void showAd() { Debug.Log("Heyzap: showAd"); }
}
