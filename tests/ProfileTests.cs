/*
 * Checks the Profile screen after two tool words are solved: cash, name, per-category percentages
 * and bar widths. Share then saves a screenshot to the gallery and shows PCantPost, and yes logs
 * in with publish permission and posts the picture. The second test logs out to get a refused
 * post, then replaces the Gallery folder with a plain file before sharing again.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	/// <summary>Cash, name, bars; Share takes a screenshot, asks for post permission, logs in and posts.</summary>
	[Fact]
	public void ProfileShowsProgressAndShares()
	{
		Start();
		Do("tap btnEn", "tap btnPlay", "tap btnYes");
		GameCenter.i.Words.WordCompleted("tools", "HAMMER");
		GameCenter.i.Words.WordCompleted("tools", "SAW");
		string screen = Do("tap btnProfile");
		Assert.Contains("numSoftCash \"100\"\n  numHardCash \"0\"\n    txtName \"Terry\"", screen);
		Assert.Contains("toolPc \"33.3%\"\n  animals \"Animals\"\n  animalsPc \"0.0%\"", screen);
		// The tool bar's width follows its 33.3%, while the unsolved food category's bar is 0
		// wide.
		Assert.Equal(47, GameObject.Find("toolBar").GetComponent<tk2dSlicedSprite>().dimensions.x);
		Assert.Equal(0, GameObject.Find("foodBar").GetComponent<tk2dSlicedSprite>().dimensions.x);
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Assert.Contains("[PCantPost]", Do("tap btnShare"));
		Assert.Single(Directory.GetFiles(Path.Combine(Save, "Gallery", "Desordenados")));
		screen = Do("tap btnYes");
		Assert.Contains("[PPostSucceed]", screen);
		Assert.Contains("FB.Login: email,publish_actions", log.ToString());
		Assert.Matches("FB.API POST me/photos \\{\"image\":\"\\d+ bytes\",\"message\":\"Look at my progress in the word game!\"}", log.ToString());
		Assert.Contains("btnShare (button)", Do("tap btnYes"));
	}

	/// <summary>A post that Facebook refuses shows PError and leaves the Profile usable.</summary>
	[Fact]
	public void FailedPostShowsError()
	{
		Start();
		Do("tap btnEn", "tap btnPlay", "tap btnYes", "tap btnProfile", "tap btnShare", "tap btnYes", "tap btnYes");
		FB.Logout();
		Assert.Contains("[PError]", Do("tap btnShare"));
		Assert.Contains("[Categories]", Do("tap btnYes", "tap btnBack"));

		// With Gallery now a file rather than a folder, Share and back must still reach
		// Categories.
		Directory.Delete(Path.Combine(Save, "Gallery"), true);
		File.WriteAllText(Path.Combine(Save, "Gallery"), "");
		Assert.Contains("[Categories]", Do("tap btnProfile", "tap btnShare", "tap btnBack"));
	}
}
