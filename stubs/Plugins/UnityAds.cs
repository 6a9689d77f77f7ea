// Stand-in for the Unity Ads plug-in (UnityAds): a video can show only once the SDK is initialised and has a
// campaign ready. The game never initialises Unity Ads, so canShow() stays false and the game's rewarded video
// (AppLifierAdvertising) answers "error" itself; show() refuses in that case, or plays the video and reports it
// watched on a later frame.
using UnityEngine;

public static class UnityAds
{
	public delegate void UnityAdsVideoCompleted(string rewardItemKey, bool skipped);

	static UnityAdsVideoCompleted _completed;
	static bool _campaignReady;   // set by initialisation, which the game never calls

	public static bool canShow() { return _campaignReady; }

	public static void setVideoCompletedDelegate(UnityAdsVideoCompleted action) { _completed = action; }

	public static bool show(string zoneId, string rewardItemKey)
	{
		Debug.Log("UnityAds.show zone=" + zoneId + " reward=" + rewardItemKey + (canShow() ? "" : ": no campaign ready"));
		if (!canShow()) return false;
		UnityAdsVideoCompleted completed = _completed;
		Engine.Later(() => { if (completed != null) completed(rewardItemKey, false); });
		return true;
	}
}
