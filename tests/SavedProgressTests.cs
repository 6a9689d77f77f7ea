using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SavedProgressTests : GameTest
{
	/// <summary>Language, cubes, a solved word and the shown pop-ups survive a restart; a fresh save starts with numInitialSoft cubes.</summary>
	[Fact]
	public void ProgressSurvivesRestart()
	{
		Start();
		string screen = Do("tap btnEs", "tap btnPlay");
		Assert.Contains("numSoftCash \"100\"", screen);
		Assert.Contains("[PCategories]", screen);
		Do("tap btnYes", "drag btnRulet -3", "tap btnStart", "tap btnYes", "tap btnYes");
		Assert.Contains("[Correct]", Do(WordRound.Taps()));
		Assert.Contains("[Categories]", Do("tap btnYes", "tap btnContinue"));
		int cash = GameCenter.i.UserInfo.GetSoftCash;
		Assert.True(cash > 100);

		Start();
		screen = Do("tap btnPlay");
		Assert.DoesNotContain("[PChooseLang]", screen);
		Assert.DoesNotContain("[PCategories]", screen);
		Assert.Contains("numSoftCash \"" + cash + "\"", screen);
		screen = Do("tap btnProfile");
		Assert.Contains("txtProfile \"Tu progreso\"", screen);
		Assert.Matches("toolPc \"[1-9]", screen);
	}
}

static class WordRound
{
	/// <summary>The taps that spell the pending word on the char buttons.</summary>
	public static string[] Taps()
	{
		List<string> letters = Engine.Objects().Where(g => g.name == "CharButton" && g.activeInHierarchy)
			.Select(g => g.GetComponentInChildren<tk2dTextMesh>().text).ToList();
		List<string> taps = new List<string>();
		foreach (char c in GameCenter.i.UserInfo.wordPending.Where(c => c != ' '))
		{
			int i = letters.IndexOf(c.ToString());
			letters[i] = null;
			taps.Add("tap CharButton " + (i + 1));
		}
		return taps.ToArray();
	}
}
