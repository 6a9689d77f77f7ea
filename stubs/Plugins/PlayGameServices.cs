// Stand-in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager): one local player. Sign-in
// succeeds on a later frame; the avatar loads as a blank PNG file written under Application.persistentDataPath;
// the share dialog posts at once; scores are kept per leaderboard while the game runs (signed-in players only).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GPGLeaderboardTimeScope { TodayOnly, ThisWeek, AllTime }

public class GPGPlayerInfo
{
	public string playerId, name, avatarUrl, avatarUrlHiRes;
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent, finishedSharingEvent, profileImageLoadedAtPathEvent;
	internal static void authenticationSucceeded(string id) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(id); }
	internal static void finishedSharing(string error) { if (finishedSharingEvent != null) finishedSharingEvent(error); }
	internal static void profileImageLoadedAtPath(string path) { if (profileImageLoadedAtPathEvent != null) profileImageLoadedAtPathEvent(path); }
}

public static class PlayGameServices
{
	static readonly GPGPlayerInfo Player = new GPGPlayerInfo { playerId = "g01234567890123456789", name = "Sam Standin",
		avatarUrl = "content://gpg/avatar/g01234567890123456789", avatarUrlHiRes = "content://gpg/avatar/g01234567890123456789/hires" };
	static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	static bool _signedIn;

	public static void authenticate()
	{
		Debug.Log("PlayGameServices.authenticate");
		// Sign-in here succeeds on the next frame with no dialog, so authenticationFailedEvent is
		// never raised; the real plug-in can fail and raise it.
		Engine.Later(() => { _signedIn = true; GPGManager.authenticationSucceeded(Player.playerId); });
	}

	public static bool isSignedIn() { return _signedIn; }

	// Signed out, the player info has no fields, as the plug-in answers before sign-in.
	public static GPGPlayerInfo getLocalPlayerInfo() { return _signedIn ? Player : new GPGPlayerInfo(); }

	public static void loadProfileImageForUri(string uri)
	{
		Debug.Log("PlayGameServices.loadProfileImageForUri: " + uri);
		Engine.Later(() =>
		{
			int size = uri.EndsWith("hires") ? 200 : 100;
			string path = Path.Combine(Application.persistentDataPath, "gpg_avatar_" + size + ".png");
			File.WriteAllBytes(path, new Texture2D(size, size).EncodeToPNG());
			GPGManager.profileImageLoadedAtPath(path);
		});
	}

	public static void showShareDialog(string prefillText, string urlToShare)
	{
		Debug.Log("PlayGameServices.showShareDialog: " + prefillText + " " + urlToShare);
		Engine.Later(() => GPGManager.finishedSharing(""));
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Debug.Log("PlayGameServices.submitScore " + leaderboardId + ": " + score + (_signedIn ? "" : " (not signed in, dropped)"));
		if (!_signedIn) return;
		long best;
		if (!Scores.TryGetValue(leaderboardId, out best) || score > best) Scores[leaderboardId] = score;
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		long best;
		Debug.Log("PlayGameServices.showLeaderboard " + leaderboardId + " (" + timeScope + "): " +
			(_signedIn && Scores.TryGetValue(leaderboardId, out best) ? Player.name + " " + best : "no scores"));
	}

	public static void showAchievements() { Debug.Log("PlayGameServices.showAchievements" + (_signedIn ? "" : " (not signed in)")); }
}
