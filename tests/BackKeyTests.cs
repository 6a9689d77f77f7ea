/*
 * Presses back on each screen in turn and checks which panel it closes or leaves. It also checks
 * that back does nothing while game touch is off, and that quitting from Categories sets the
 * engine's quit flag.
 */
using UnityEngine;
using Xunit;

public class BackKeyTests : GameTest
{
	/// <summary>Back answers a yes-only pop-up, closes Shop and Settings, leaves Profile and Correct (touch on), and asks to quit on Categories.</summary>
	[Fact]
	public void BackClosesGoesBackAndAsksToQuit()
	{
		Start();
		Assert.Contains("[PCategories]", Do("tap btnEn", "tap btnPlay"));
		string screen = Do("back");
		Assert.DoesNotContain("[PCategories]", screen);
		Assert.Contains("btnShop (button)", screen);
		Assert.DoesNotContain("[Shop]", Do("tap btnShop", "back"));
		Assert.DoesNotContain("[Settings]", Do("tap btnSettings", "back"));
		screen = Do("tap btnProfile", "back");
		Assert.DoesNotContain("[Profile]", screen);
		Assert.Contains("[Categories]", screen);

		Do("drag btnRulet -3", "tap btnStart", "tap btnYes", "tap btnYes");
		screen = Answer(GameCenter.i.UserInfo.wordPending);
		Assert.Contains("[PIceCubes]", screen);
		screen = Do("back");
		Assert.DoesNotContain("[PIceCubes]", screen);
		Assert.Contains("[Correct]", screen);
		// With game touch disabled, back must leave Correct on screen; touch is turned on again
		// before the next back is expected to reach Categories.
		GameCenter.i.ButtonsManager.DisableGameTouch();
		Assert.Contains("[Correct]", Do("back"));
		GameCenter.i.ButtonsManager.EnableGameTouch();
		Assert.Contains("[Categories]", Do("back"));

		Assert.Contains("[PQuit]", Do("back"));
		Assert.Contains("[PQuit]", Do("back"));
		Do("tap btnYes");
		Assert.True(Engine.QuitRequested);
	}
}
