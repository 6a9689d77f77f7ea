/*
 * Plays one round in Spanish, solving the pending word through Answer, then saves a first name and
 * restarts. After the restart it checks that name, cash above the starting 100, the Spanish
 * profile title, a nonzero tool percentage, and that neither first-run pop-up comes back.
 */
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
		Assert.Contains("[Correct]", Answer(GameCenter.i.UserInfo.wordPending));
		Assert.Contains("[Categories]", Do("tap btnYes", "tap btnContinue"));
		int cash = GameCenter.i.UserInfo.GetSoftCash;
		// Solving the word must pay, so cash ends above the 100 a fresh save starts with.
		Assert.True(cash > 100);
		GameCenter.i.UserInfo.SetFirstAndLastName("Ann", null);
		GameCenter.i.PersistData.SaveUserInfo();

		Start();
		Assert.Equal("Ann", GameCenter.i.UserInfo.FirstName);
		screen = Do("tap btnPlay");
		Assert.DoesNotContain("[PChooseLang]", screen);
		Assert.DoesNotContain("[PCategories]", screen);
		Assert.Contains("numSoftCash \"" + cash + "\"", screen);
		screen = Do("tap btnProfile");
		Assert.Contains("txtProfile \"Tu progreso\"", screen);
		Assert.Matches("toolPc \"[1-9]", screen);
	}
}
