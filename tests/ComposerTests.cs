/*
 * Opens the composer pop-up, types text, and checks the characters-left counter and its colour.
 * The typed message must reach both share calls in the captured log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ComposerTests : GameTest
{
	/// <summary>The typed text shows with the characters left (red at 10 or less), short text is dropped, and it is shared.</summary>
	[Fact]
	public void ComposerCountsAndShares()
	{
		Start();
		Do("tap btnEn", "tap btnPlay", "tap btnYes");
		ScreenManager sc = GameCenter.i.ScreenManager;
		sc.ShowPopUp(sc.ActualScreen, sc.COMPOSER, null);
		// "Playing Tidy Up! " is 17 characters, so 17 + 113 = 130 leaves 140 - 130 = 10, the
		// largest count that turns red.
		string text = "Playing Tidy Up! " + new string('a', 113);
		string screen = Do("tap btnComposer", "type " + text);
		Assert.Contains("txtMessage \"" + text + "\"\n  txtLimit \"10\"", screen);
		Assert.Equal(Color.red, GameObject.Find("txtLimit").GetComponent<tk2dTextMesh>().color);
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Do("tap btnFacebook", "tap btnGoogleP");
		Assert.Contains("FB.API POST /me/feed {\"message\":\"" + text + "\"}", log.ToString());
		Assert.Contains("PlayGameServices.showShareDialog: " + text + " ", log.ToString());
		screen = Do("tap btnComposer", "type Too short");
		Assert.Contains("txtLimit \"140\"", screen);
		Assert.DoesNotContain("txtMessage", screen);
		Assert.Equal(Color.white, GameObject.Find("txtLimit").GetComponent<tk2dTextMesh>().color);
	}
}
