/*
 * Fetches the user's photo through the linked account, preferring Facebook over Google Play; with
 * neither id set, the callback is never called.
 */
using UnityEngine;

public class AccountsHandler {
	private GameCenter g = GameCenter.i;
	
	public void GetPhoto(System.Action<Texture2D> callback) {
		if (g.UserInfo.FacebookId == null && g.UserInfo.GooglePlayId == null) {
			return;
		}

		if (g.UserInfo.FacebookId != null) {
			g.FacebookPlugin.GetPhoto(g.UserInfo.FacebookId, callback);
			return;
		}

		if (g.UserInfo.GooglePlayId != null) {
			g.GooglePlayCenter.GetGooglePlayPicture(callback);
			return;
		}
	}

	

		

}
