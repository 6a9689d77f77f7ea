/*
 * Checks the first-start menu and language choice. Also checks that save data marked with a newer
 * version keeps play blocked behind an update pop-up, whose button writes an OpenURL line with the
 * game link.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartShowsMenuAndLanguageChoice()
	{
		Start();
		string screen = Do();
		Assert.Contains("[InitMenu]", screen);
		Assert.Contains("[PChooseLang]", screen);
		Assert.Contains("txtTitle \"Tidy Up!\"", screen);
		screen = Do("tap btnEs");
		Assert.DoesNotContain("[PChooseLang]", screen);
		Assert.Contains("\"Jugar\"", screen);
	}

	/// <summary>Data of a newer version keeps the update pop-up open; its button opens the game link each time.</summary>
	[Fact]
	public void NewerDataForcesUpdatePopUp()
	{
		Start(NewerData());
		StringWriter log = new StringWriter();
		// Console output is captured so the OpenURL lines can be counted afterwards.
		Console.SetOut(log);
		string screen = Do("tap btnEn");
		Assert.Contains("[PVersionNeeded]", screen);
		Assert.Contains("btnPlay (button, locked)", screen);
		screen = Do("tap btnYes", "back", "tap btnPlay");
		Assert.Contains("[PVersionNeeded]", screen);
		Assert.DoesNotContain("[Categories]", screen);
		Assert.Equal(2, Regex.Matches(log.ToString(), "OpenURL: " + Regex.Escape(GameCenter.i.GameData.GetGameLink)).Count);
	}

	string NewerData()
	{
		string file = Path.Combine(Save, "data.xml");
		string xml = File.ReadAllText(Path.Combine(Application.dataPath, "data", "data.xml"));
		File.WriteAllText(file, Regex.Replace(xml, "id=\"vr\" value=\"\\d+\"", "id=\"vr\" value=\"1000\""));
		return "file://" + file;
	}
}
