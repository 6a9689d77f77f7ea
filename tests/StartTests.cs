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
}
