/*
 * Checks the Google Play plugin stub. Login, share and picture are each requested twice before a
 * frame runs, and the answer string must hold one answer per pair. Score, leaderboard and
 * achievements calls are then read from the console log, and a restart must show the saved id and
 * name.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GooglePlayTests : GameTest
{
	/// <summary>Login, share and picture (each asked twice, answered once); login saves id and name; the avatar is the photo without Facebook; share, leaderboard and achievements.</summary>
	[Fact]
	public void GooglePlayLoginAvatarAndLeaderboard()
	{
		Start();
		Do("tap btnEn");
		GooglePlusPlugin gp = GameCenter.i.GooglePlayCenter;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		string answers = "";
		gp.Login(r => answers += r + ";");
		gp.Login(r => answers += r + ";");
		Do("wait 1");
		gp.Share("Play with me", r => answers += r + ";");
		gp.Share("Play with me", r => answers += r + ";");
		// This callback would add a '?', which the expected string lacks, so only the later
		// picture request is answered.
		gp.GetGooglePlayPicture(t => answers += "?");
		gp.GetGooglePlayPicture(t => answers += t.width + ";");
		Do("wait 1");
		Assert.Equal("True;True;200;", answers);
		gp.SubmitScoreToLeaderboard(120, "lbWords");
		gp.OpenRanking("lbWords");
		gp.OpenAchievements();
		Assert.Contains("showLeaderboard lbWords (AllTime): Sam Standin 120", log.ToString());
		Assert.Contains("PlayGameServices.showAchievements\n", log.ToString());
		Do("tap btnPlay", "tap btnYes", "tap btnProfile");
		Assert.True(GameObject.Find("userPicture") != null);
		Assert.Equal(200, GameCenter.i.UserInfo.GetUserPicture.width);
		Start();
		Assert.Equal("g01234567890123456789", GameCenter.i.UserInfo.GooglePlayId);
		Assert.Equal("Sam Standin", GameCenter.i.UserInfo.ShowableName);
	}
}
