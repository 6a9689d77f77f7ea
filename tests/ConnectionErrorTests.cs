using System.IO;
using UnityEngine;
using Xunit;

public class ConnectionErrorTests : GameTest
{
	string Data { get { return Path.Combine(Save, "data.xml"); } }

	/// <summary>No data at the address: the error pop-up; Quit ends the game, Retry starts it once the data is there.</summary>
	[Fact]
	public void UnreachableDataOffersRetryAndQuit()
	{
		Start("file://" + Data);
		string screen = Do();
		Assert.Contains("[PopUpErrorConection]", screen);
		Assert.DoesNotContain("[InitMenu]", screen);
		Do("tap btnQuit");
		Assert.True(Engine.QuitRequested);

		Start("file://" + Data);
		Assert.Contains("[PopUpErrorConection]", Do("tap btnRetry"));
		File.Copy(Path.Combine(Application.dataPath, "data", "data.xml"), Data);
		screen = Do("tap btnRetry");
		Assert.DoesNotContain("[PopUpErrorConection]", screen);
		Assert.Contains("[InitMenu]", screen);
		Assert.Contains("[PChooseLang]", screen);
	}

	/// <summary>Data that doesn't parse (a repeated key) is a failed load: the pop-up, no game, no exception.</summary>
	[Fact]
	public void BadDataShowsErrorPopUp()
	{
		File.WriteAllText(Data, "<data><text id=\"a\" en=\"A\" es=\"A\" pt=\"A\"/><text id=\"a\" en=\"B\" es=\"B\" pt=\"B\"/></data>");
		Start("file://" + Data);
		string screen = Do();
		Assert.Contains("[PopUpErrorConection]", screen);
		Assert.DoesNotContain("[InitMenu]", screen);
		Assert.Null(GameCenter.i.Localization);
	}
}
