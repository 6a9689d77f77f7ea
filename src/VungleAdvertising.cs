/*
 * Initializes Vungle's Android SDK on construction and shows a video only when one is available.
 * Otherwise it writes to the log.
 */
using UnityEngine;

public class VungleAdvertising : Advertising
{
	public VungleAdvertising ()
	{
		VungleAndroid.init ("YOUR_VUNGLE_APP_ID");
	}

	protected override void VDisplayVideo ()
	{
		base.VDisplayVideo ();

		if (VungleAndroid.isVideoAvailable ()) {
			VungleAndroid.displayAdvert ();
		} else {
			Debug.Log("Nup");
		}
	}
}
