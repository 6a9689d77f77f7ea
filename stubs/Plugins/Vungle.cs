// Stand-in for the Vungle Android plug-in (VungleAndroid): init caches a video on the next frame; displayAdvert
// plays it (printed) and the next one is cached on the following frame.
using UnityEngine;

public static class VungleAndroid
{
	static bool _cached;

	public static void init(string appId)
	{
		Debug.Log("VungleAndroid.init " + appId);
		Engine.Later(() => _cached = true);
	}

	public static bool isVideoAvailable() { return _cached; }

	public static void displayAdvert()
	{
		Debug.Log("VungleAndroid.displayAdvert" + (_cached ? ": video plays" : ": no video cached"));
		if (!_cached) return;
		_cached = false;
		Engine.Later(() => _cached = true);
	}
}
