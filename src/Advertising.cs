/*
 * Base class for the ad networks. Each public method forwards to a protected virtual hook that is
 * empty here, so a subclass overrides only the hooks for the ad kinds its network offers. Calls
 * for any other kind do nothing.
 */
using UnityEngine;
using AppLift;

public class Advertising
{
	private int _interstitialTimes = 0;

	private bool sessionFree = false;
	bool _isInterstitialReady;

	public Advertising()
	{
	}
	
	/************************** Banner **************************/

	public void RequestABanner()
	{
		// A banner request is skipped while sessionFree is set or when GameCenter reports an ads
		// purchase. A null GameCenter.i does not block the request.
		if (sessionFree) return;
		if (GameCenter.i != null && GameCenter.i.UserInfo.HasAdsPurchase) return;

		RequestBannerAction ();
	}
	
	public void ShowBanner()
	{
		ShowBannerAction ();
	}
	
	public void HideBanner()
	{
		HideBannerAction ();
	}
	
	public void DestroyBanner()
	{
		DestroyBannerAction ();
	}

	protected virtual void RequestBannerAction()
	{
	}
	
	protected virtual void DestroyBannerAction()
	{
	}
	
	protected virtual void HideBannerAction()
	{
	}
	
	protected virtual void ShowBannerAction()
	{
	}
	
	protected virtual void RefreshAdAction()
	{
	}

	/************************** Interstitial **************************/
		
	public void RequestInterstitial()
	{
		VRequestInterstitial ();
	}
	
	public void DisplayInterstitial()
	{
		VDisplayInterstitial();
	}
	
	public void DestroyInterstitial()
	{
		VDestroyInterstitial ();
	}
	
	protected virtual void VRequestInterstitial()
	{
	}
	
	protected virtual void VDisplayInterstitial()
	{
	}
	
	protected virtual void VDestroyInterstitial()
	{
	}

	public void DisplayVideo()
	{
		VDisplayVideo ();
	}

	/// <summary>
	/// The callback is passed to the hook unchanged. Whether it is called, and when, depends on the
	/// subclass.
	/// </summary>
	public void DisplayVideoWithReward(UnityAds.UnityAdsVideoCompleted callback, string zoneId, string rewardItemKey)
	{
		VDisplayVideoWithReward (callback, zoneId, rewardItemKey);
	}

	protected virtual void VDisplayVideo()
	{
	}

	protected virtual void VDisplayVideoWithReward(UnityAds.UnityAdsVideoCompleted callback, string zoneId, string rewardItemKey)
	{
	}
}
