/*
 * Implements the banner and interstitial hooks of Advertising with the Google Mobile Ads plugin.
 * Each request hook builds a new ad object, subscribes logging handlers to its events and starts a
 * load with a request from createAdRequest. The show, hide, display and destroy hooks then act on
 * the object held in bannerView or interstitial, and do nothing while that field is null. Every
 * override first calls the base hook, which is empty in Advertising.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdmobAdvertising : Advertising
 {		
	/// <summary>
	/// Holds the latest banner view. It is null until the first RequestBannerAction, so show, hide
	/// and destroy have no effect before then.
	/// </summary>
	private BannerView bannerView;
	/// <summary>
	/// Holds the latest interstitial, which each VRequestInterstitial replaces.
	/// </summary>
	private InterstitialAd interstitial;
	
	public AdmobAdvertising()
	{
	}

	protected override void RequestBannerAction()
	{
		base.RequestBannerAction();

		// Crear banner
		string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
		// A new bottom smart banner view is built on every request; the one it replaces is destroyed.
		if (bannerView != null) bannerView.Destroy();
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		// Register for ad events.
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;

		// Cargar banner
		bannerView.LoadAd(createAdRequest());
	}

	private void HandleAdLoaded (object sender, EventArgs e)
	{
		Debug.Log("Banner Cargado");
	}
	
	private void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log("Banner Failed to Load");
	}
	
	private void HandleAdOpened (object sender, EventArgs e)
	{
		Debug.Log("Banner Ad Open");
	}
	
	private void HandleAdClosing (object sender, EventArgs e)
	{
		Debug.Log("Banner Ad Closing");
	}
	
	private void HandleAdClosed (object sender, EventArgs e)
	{
		Debug.Log("Banner Ad Closed");
	}
	
	private void HandleAdLeftApplication (object sender, EventArgs e)
	{
		Debug.Log("Banner Left Aplication");
	}

	protected override void DestroyBannerAction()
	{
		base.DestroyBannerAction();
		if (bannerView != null) bannerView.Destroy();
	}
	
	protected override void ShowBannerAction()
	{
		base.ShowBannerAction();
		if (bannerView != null) bannerView.Show();
	}
	
	protected override void HideBannerAction()
	{
		base.HideBannerAction();
		if (bannerView != null) bannerView.Hide();
	}

	protected override void RefreshAdAction()
	{
		// Only forwards to the empty base hook, so a refresh has no effect with this network.
		base.RefreshAdAction ();
	}

	protected override void VRequestInterstitial()
	{
		base.VRequestInterstitial();

		// Create an interstitial.
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		// Each request builds a new interstitial and destroys the one before. Display always uses
		// the most recent one.
		if (interstitial != null) interstitial.Destroy();
		interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		// Load the interstitial with the request.
		interstitial.LoadAd(createAdRequest());
	}
	
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("HandleInterstitialFailedToLoad event received with message: "
		          + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		Debug.Log("HandleInterstitialLeftApplication event received");
	}

	protected override void VDisplayInterstitial()
	{
		base.VDisplayInterstitial();
		
		// A display call that comes before any request stops here.
		if (interstitial == null) return;
		
		// An interstitial that is still loading or has failed is skipped silently. It is not
		// queued or retried here.
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}
	}

	protected override void VDestroyInterstitial()
	{
		base.VDestroyInterstitial();
		if (interstitial != null) interstitial.Destroy();
	}

	private AdRequest createAdRequest()
	{
		// Both the banner and the interstitial requests are built by this one method, with the
		// same test devices, keyword, targeting and extra. A change here affects both ad kinds.
		return new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("0123456789ABCDEF0123456789ABCDEF").AddKeyword("game").SetGender(Gender.Unknown).SetBirthday(new DateTime(1980, 1, 1)).TagForChildDirectedTreatment(false).AddExtra("color_bg", "9B30FF").Build();
	}
}
