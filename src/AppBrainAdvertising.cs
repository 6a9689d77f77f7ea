/*
 * Initializes AppBrain on construction and shows its offer wall in place of an interstitial.
 */
using UnityEngine;
using AppLift;

public class AppBrainAdvertising : Advertising
{
	public AppBrainAdvertising ()
	{
		AppBrain.Init ();
	}

	protected override void VDisplayInterstitial()
	{
		base.VDisplayInterstitial ();

		AppBrain.GetAds().ShowOfferWall();
	}
}
