/*
 * Follows the language through the first-run choice and the Settings button, which steps from
 * Portuguese to English to Spanish. A restart must keep Spanish without the choice pop-up, and
 * inside a round the language button is locked and tapping it keeps Spanish.
 */
using Xunit;

public class LanguageTests : GameTest
{
	/// <summary>The first-run choice and Settings' cycle set, show and save the language; Settings locks it in a round.</summary>
	[Fact]
	public void ChoiceAndSettingsCycleSetShowAndSaveLanguage()
	{
		Start();
		Assert.Contains("lblPlay \"Jogar\"", Do("tap btnPt"));
		string screen = Do("tap btnPlay", "tap btnYes", "tap btnSettings");
		Assert.Contains("flag [flag_Pt]", screen);
		Assert.Contains("lblLanguage \"Idioma\"", screen);
		screen = Do("tap btnLanguage");
		Assert.Contains("flag [flag_En]", screen);
		Assert.Contains("lblLanguage \"Language\"", screen);
		screen = Do("tap btnLanguage");
		Assert.Contains("flag [flag_Es]", screen);
		Assert.Contains("txtSettings \"Ajustes\"", screen);
		Do("tap btnBack");

		Start();
		screen = Do();
		Assert.DoesNotContain("[PChooseLang]", screen);
		Assert.Contains("lblPlay \"Jugar\"", screen);
		screen = Do("tap btnPlay", "drag btnRulet -3", "tap btnStart", "tap btnYes", "tap btnYes", "tap btnSettings");
		Assert.Contains("[Gameplay]", screen);
		Assert.Contains("btnLanguage (button, locked)", screen);
		Assert.Contains("flag [flag_Es]", Do("tap btnLanguage"));
	}
}
