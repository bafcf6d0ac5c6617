/*
 * Wraps the Android AdMob controller in static calls for one banner and for interstitial ads. The
 * show and load calls return early once GameManager.productDisableAdsPurchased is set. Initialize
 * must run first: it registers both unit IDs and hooks the load callback. That callback sets
 * interstitialLoaded, which gates both LoadInterstitialAd and ShowInterstitialAd.
 */
using UnityEngine;

public class AdMobManager {
	private static readonly string BANNER_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	private static readonly string INTERSTITIAL_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	private static GoogleMobileAdBanner bannerAd;
	/// <summary>
	/// Set only by the controller's load callback and cleared when an ad is shown, so each loaded
	/// interstitial is shown at most once and no second load is requested while one is waiting.
	/// </summary>
	private static bool interstitialLoaded;

	public static void Initialize() {
		AndroidAdMobController.Instance.Init(BANNER_AD_UNIT_ID);
		AndroidAdMobController.Instance.SetInterstisialsUnitID(INTERSTITIAL_AD_UNIT_ID);
		interstitialLoaded = false;

		AndroidAdMobController.Instance.OnInterstitialLoaded = OnInterstitialLoaded;
	}

	public static void ShowBannerAd(TextAnchor anchor, GADBannerSize size) {
		if (GameManager.productDisableAdsPurchased) {
			return;
		}
		// The banner is created once and then reused, so later calls only move it to the new
		// anchor and the size argument matters only on the first call.
		if (bannerAd == null) {
			bannerAd = AndroidAdMobController.Instance.CreateAdBanner(anchor, size);
		} else {
			bannerAd.SetBannerPosition(anchor);
		}
		bannerAd.Refresh();
		bannerAd.Show();
	}

	public static void HideBannerAd() {
		if (bannerAd == null) {
			return;
		}
		bannerAd.Hide();
	}

	public static void LoadInterstitialAd() {
		if (GameManager.productDisableAdsPurchased || interstitialLoaded) {
			return;
		}
		AndroidAdMobController.Instance.LoadInterstitialAd();
	}

	public static void ShowInterstitialAd() {
		if (GameManager.productDisableAdsPurchased || !interstitialLoaded) {
			return;
		}
		// Cleared before showing so that the next LoadInterstitialAd call requests a fresh ad
		// instead of returning early.
		interstitialLoaded = false;
		AndroidAdMobController.Instance.ShowInterstitialAd();
	}

	private static void OnInterstitialLoaded() {
		interstitialLoaded = true;
	}
}
