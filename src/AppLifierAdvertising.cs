/*
 * Shows a rewarded Unity Ads video. When none can be shown, it reports failure through the same
 * callback.
 */
using UnityEngine;

public class AppLifierAdvertising : Advertising
{
	public AppLifierAdvertising()
	{

	}

	protected override void VDisplayVideoWithReward(UnityAds.UnityAdsVideoCompleted callback, string zoneId, string rewardItemKey)
	{
		if (UnityAds.canShow ()) {
			UnityAds.setVideoCompletedDelegate(callback);
			UnityAds.show (zoneId, rewardItemKey);
		} else {
			// Uses the same arguments the manager passes when no network exists.
			callback ("error", true);
		}
	}
}
