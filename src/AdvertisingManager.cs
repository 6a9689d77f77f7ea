/*
 * Routes the app's ad calls to networks: banners and interstitials go to the AdMob object, plain
 * videos to Vungle and rewarded videos to AppLifierAdvertising. Interstitials are rate-limited by
 * a call counter that is compared against a floor read through GameCenter's Localization. Every
 * method checks for a null network first, so after an ads purchase all calls are harmless.
 */
using UnityEngine;

public class AdvertisingManager
{
	/// <summary>
	/// Stays 0 when GameCenter.i is null, which lets every interstitial request through.
	/// </summary>
	protected int _interstitialFloor;
	protected int _interstitialTimes = 0;

	Advertising AdMobAdvertising;
	Advertising VungleAdvertising;
	Advertising AppBrainAdvertising;
	Advertising AppLifierAdvertising;

	Advertising InterstitialAd;

	public AdvertisingManager()
	{
		if (GameCenter.i != null)
		{
			// With ad removal bought, no network object is created, and the calls below do nothing.
			if (GameCenter.i.UserInfo.HasAdsPurchase) return;
			_interstitialFloor = GameCenter.i.Localization.GetIntFromText ("its");
		}

		AdMobAdvertising = new AdmobAdvertising ();
		VungleAdvertising = new VungleAdvertising ();
		AppBrainAdvertising = new AppBrainAdvertising ();
		AppLifierAdvertising = new AppLifierAdvertising ();
	}

	public void RequestBanner()
	{
		if (AdMobAdvertising == null) return;
		AdMobAdvertising.RequestABanner ();
	}

	public void ShowBanner()
	{
		if (AdMobAdvertising == null) return;
		AdMobAdvertising.ShowBanner();
	}

	public void HideBanner()
	{
		if (AdMobAdvertising == null) return;
		AdMobAdvertising.HideBanner();
	}

	public void DestroyBanner()
	{
		if (AdMobAdvertising == null) return;
		AdMobAdvertising.DestroyBanner();
	}

	public void RequestInterstitial()
	{
		// Every call is counted, including the ones that are dropped next. Example: with a floor
		// of 3, the first two calls return at the check and the third requests an ad.
		_interstitialTimes++;

		if (_interstitialTimes < _interstitialFloor || AdMobAdvertising == null) return;

		InterstitialAd = AdMobAdvertising;
		InterstitialAd.RequestInterstitial ();
	}

	public void DisplayInterstitial()
	{
		// The counter is reset only after it has reached the floor, so the next cycle starts from
		// 0. With a floor of 3, a display after a single request does nothing and leaves the count
		// at 1.
		if (_interstitialTimes < _interstitialFloor) return;

		_interstitialTimes = 0;

		if (InterstitialAd == null) return;

		InterstitialAd.DisplayInterstitial ();
	}

	public void DestroyInterstitial()
	{
		if (InterstitialAd == null) return;

		InterstitialAd.DestroyInterstitial ();
	}

	public void DisplayVideo()
	{
		if (VungleAdvertising == null) return;
		VungleAdvertising.DisplayVideo ();
	}

	public void DisplayVideoWithReward(UnityAds.UnityAdsVideoCompleted callback, string zoneId, string rewardKeyItem)
	{
		// With ad removal bought, the answer is the one for no ad to show.
		if (AppLifierAdvertising == null) { callback ("error", true); return; }
		AppLifierAdvertising.DisplayVideoWithReward (callback, zoneId, rewardKeyItem);
	}
}
