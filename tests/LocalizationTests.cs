/*
 * Checks Localization after choosing English. A single placeholder pair fills only its own key and
 * leaves {word}, while a dictionary fills them all. Missing keys answer [TextNotFound] or 0, a
 * missing text throws, and SetLanguage changes later lookups; the second test checks the cutting
 * of the title and the profile name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LocalizationTests : GameTest
{
	/// <summary>Placeholders are replaced in the user's language; a missing key answers "[TextNotFound]" or 0.</summary>
	[Fact]
	public void PlaceholdersAndMissingKeys()
	{
		Start();
		Do("tap btnEn");
		Localization loc = GameCenter.i.Localization;
		Assert.Equal("Sam guessed the word {word}. Can you?", loc.GetText("postWord", "user", "Sam"));
		Dictionary<string, string> values = new Dictionary<string, string> { { "user", "Sam" }, { "word", "CAT" } };
		Assert.Equal("Sam guessed the word CAT. Can you?", loc.GetText("postWord", values));
		Assert.Equal("[TextNotFound]", loc.GetText("noSuchKey"));
		Assert.Equal("[TextNotFound]", loc.GetText("noSuchKey", "user", "Sam"));
		Assert.Equal("[TextNotFound]", loc.GetText("noSuchKey", values));
		Assert.Equal(0, loc.GetIntFromText("noSuchKey"));
		Assert.Throws<UnityException>(() => loc.GetTextId("no such text"));

		GameCenter.i.UserInfo.SetLanguage("pt");
		Assert.Equal("Sam adivinhou a palavra CAT. E você?", loc.GetText("postWord", values));
		Assert.Equal(100, loc.GetIntFromText("numInitialSoft"));
		Assert.Equal("lblPlay", loc.GetTextId("Jogar"));
	}

	/// <summary>Titles over 13 characters are cut to 13 with "..."; the profile name at 20 or more to 10.</summary>
	[Fact]
	public void NameCutterCutsLongNames()
	{
		Start();
		Do("tap btnEn");
		GameCenter.i.topBar.SetTitle("titleHelp");
		Assert.Contains("txtTitle \"Ask for help\"", Do());
		// 'Make the word' is 13 characters, so this longer title keeps those 13 and adds '...'.
		GameCenter.i.topBar.SetTitle("txtMakeTheWord");
		Assert.Contains("txtTitle \"Make the word...\"", Do());

		// With a Facebook id set, the 19-character name is shown whole, and the 21-character one
		// becomes its first 10 characters plus '...'.
		GameCenter.i.UserInfo.SetFacebookId("1");
		GameCenter.i.UserInfo.SetName("Nineteen Characters");
		Assert.Contains("txtName \"Nineteen Characters\"", Do("tap btnPlay", "tap btnYes", "tap btnProfile"));
		GameCenter.i.UserInfo.SetName("Twenty-one Characters");
		Assert.Contains("txtName \"Twenty-one...\"", Do("back", "tap btnProfile"));
	}
}
