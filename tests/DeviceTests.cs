/*
 * Exercises the device plugin through the game. A screenshot must land in the gallery folder with
 * the same bytes as the saved profile picture. A review prompt and three notifications must then
 * be logged, and a second Start must cancel notification #3 and still load 640-wide pictures from
 * both sources.
 */
using System;
using System.IO;
using Xunit;

public class DeviceTests : GameTest
{
	/// <summary>Screenshots to the gallery, review prompt, three notifications; the next start cancels the last one and reads the pictures.</summary>
	[Fact]
	public void ScreenshotReviewAndNotifications()
	{
		Start();
		EtceteraPlugin etc = GameCenter.i.EtceteraPlugin;
		bool saved = false;
		etc.TakeScreenShot(r => saved = r);
		Assert.True(saved);
		Assert.Equal(File.ReadAllBytes(Path.Combine(Save, "MathUpProfile.png")), File.ReadAllBytes(Directory.GetFiles(Path.Combine(Save, "Gallery", "MathUp"))[0]));
		Assert.Equal(640, etc.GetPic().width);
		GameCenter.i.ScreenShot.TakeScreenShot(r => saved = r);
		StringWriter log = new StringWriter();
		// Console output is captured from here on, so the second Start's cancel line is read from
		// this same log.
		Console.SetOut(log);
		etc.AskForReview();
		etc.SetWordPushNotification();
		etc.SetCategoryPushNotification();
		etc.SetTerryPushNotification();
		Assert.Contains("askForReviewNow", log.ToString());
		Assert.Contains("#1 in 86400 s: A word is waiting for you | Come back and solve it!", log.ToString());
		Assert.Contains("#3 in 86400 s: Terry misses you | Come back for a new word!", log.ToString());
		Start();
		Assert.Contains("EtceteraAndroid.cancelNotification #3\n", log.ToString());
		Assert.Equal(640, GameCenter.i.EtceteraPlugin.GetPic().width);
		Assert.Equal(640, GameCenter.i.ScreenShot.GetPic().width);
	}
}
