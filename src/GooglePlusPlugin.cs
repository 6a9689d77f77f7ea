/*
 * Drives Google Play Games sign-in, profile picture loading, sharing and leaderboards through
 * GPGManager events. Each request stores its callback in a field, subscribes a handler and calls
 * PlayGameServices, and the handler unsubscribes before it answers. Login and Share use one bool
 * callback field, so a Share started while a Login is pending takes over that callback.
 * OpenRanking signs in first when needed and then calls itself again.
 */
using System;
using UnityEngine;
using System.IO;

public class GooglePlusPlugin {

	/// <summary>
	/// Read by the auth and share handlers; a second request overwrites it before the first is
	/// answered.
	/// </summary>
	private Action<bool> _boolCallback;
	private Action<Texture2D> _textureCallback;

	private string userPictureHiResUrl;
	private string userPictureUrl;
	public GPGPlayerInfo playerInfo;
	private string _defaultMsg;
	private string _leaderboardId;
	private GameCenter Gc = GameCenter.i;

	public void Login(Action<bool> callback) {
		_boolCallback = callback;
		// Handlers are added once, even when a Login is still waiting, and removed by whichever result
		// event fires first, so each attempt is answered once.
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		PlayGameServices.authenticate();
	}

	private void authenticationSucceededEvent( string userId )
	{
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		// The player's id and name are copied into UserInfo and saved before success is reported,
		// so the callback already sees a stored Google Play id.
		playerInfo = PlayGameServices.getLocalPlayerInfo();
		userPictureUrl = playerInfo.avatarUrl;
		userPictureHiResUrl = playerInfo.avatarUrlHiRes;
		GameCenter.i.UserInfo.SetGooglePlayId(playerInfo.playerId);
		GameCenter.i.UserInfo.SetName(playerInfo.name);
		Gc.PersistData.SaveUserInfo();
		_boolCallback(true);
		_boolCallback = null;
	}

	private void authenticationFailedEvent( string error )
	{
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		_boolCallback(false);
		_boolCallback = null;
	}

	public bool IsSignedToGooglePlay() {
		return PlayGameServices.isSignedIn();
	}

	public void GetGooglePlayPicture(Action<Texture2D> callback) {
		_textureCallback = callback;
		Debug.Log("User Name: " + PlayGameServices.getLocalPlayerInfo().name + " ProfileUrl: " + PlayGameServices.getLocalPlayerInfo().avatarUrl);
		// With no avatarUrl the callback gets null at once and no event is hooked; otherwise the
		// hi-res image is requested.
		if (PlayGameServices.getLocalPlayerInfo().avatarUrl != null) {
			GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
			GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
			PlayGameServices.loadProfileImageForUri(PlayGameServices.getLocalPlayerInfo().avatarUrlHiRes);
		} else {
			_textureCallback(null);
		}
	}

	private void profileImageLoadedAtPathEvent(string path ) {
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		// LoadImage replaces this 100×100 starting size with the image's own; the texture is
		// cached on UserInfo as well as returned.
		Texture2D gameTexture = new Texture2D( 100, 100 );
		byte[] fileData = System.IO.File.ReadAllBytes(path);
		if (fileData.Length == 0) {
			Debug.Log("Empty Bytes");
		}
		gameTexture.LoadImage(fileData);
		GameCenter.i.UserInfo.SetUserPicture(gameTexture);
		_textureCallback(gameTexture);
		_textureCallback = null;
	}

	public void Share(string defaultMsg, Action<bool> callback) {
		_boolCallback = callback;
		_defaultMsg = defaultMsg;
		GPGManager.finishedSharingEvent -= finishedSharingEvent;
		GPGManager.finishedSharingEvent += finishedSharingEvent;
		PlayGameServices.showShareDialog(_defaultMsg , "https://play.google.com/store/apps/details?id=galbetor.horseriderrush");
	}

	private void LoginAndShare(bool result) {
		if (result) {
			Share(_defaultMsg, _boolCallback);
		}  else {
			_boolCallback(result);
		}
	}

	private void finishedSharingEvent( string e )
	{
		GPGManager.finishedSharingEvent -= finishedSharingEvent;
		// Success only when the event passes an empty string; null or any message counts as
		// failure.
		if (e == null || e != string.Empty) {
			_boolCallback(false);
		} else {
			_boolCallback(true);
		}
	}

	public void SubmitScoreToLeaderboard(int score, string leaderboardId) {
		// Sends the score without checking sign-in.
		PlayGameServices.submitScore(leaderboardId, score);
	}

	public void OpenRanking(string leaderboardId) {
		_leaderboardId = leaderboardId;
		// A signed-out user goes through Login, and LoginAndOpenRanking then retries with the
		// stored id.
		if (PlayGameServices.isSignedIn()) {
			PlayGameServices.showLeaderboard(leaderboardId, GPGLeaderboardTimeScope.AllTime);
		} else {
			Login(LoginAndOpenRanking);
		}
	}

	/// <summary>
	/// After login, opens the leaderboard kept in _leaderboardId. A failed login does nothing.
	/// </summary>
	private void LoginAndOpenRanking(bool result) {
		if (result) {
			OpenRanking(_leaderboardId);
		}
	}

	public void OpenAchievements() {
		PlayGameServices.showAchievements();
	}
}
