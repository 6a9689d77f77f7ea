// Stand-in for the AppBrain SDK for Unity (AppLift.AppBrain): Init, then GetAds().ShowOfferWall() shows the offer
// wall at once (printed).
using UnityEngine;

namespace AppLift
{
	public static class AppBrain
	{
		static AdService _ads;
		public static void Init() { Debug.Log("AppBrain.Init"); _ads = new AdService(); }
		public static AdService GetAds() { return _ads; }
	}

	public class AdService
	{
		public void ShowOfferWall() { Debug.Log("AppBrain offer wall shown"); }
	}
}
