using UnityEngine;
using Xunit;

public class PopUpRulesTests : GameTest
{
	/// <summary>A help pop-up counts as shown when it opens, the language pop-up only once a language is chosen; both across restarts.</summary>
	[Fact]
	public void OnceOnlyPopUpsSurviveRestart()
	{
		Start();
		Do();
		Start();
		Assert.Contains("[PChooseLang]", Do());
		Assert.Contains("[PCategories]", Do("tap btnEn", "tap btnPlay"));
		Start();
		string screen = Do("tap btnPlay");
		Assert.DoesNotContain("[PChooseLang]", screen);
		Assert.DoesNotContain("[PCategories]", screen);
		Assert.False(GameCenter.i.PopUpManager.ShowThisPopUp("ct"));
		Assert.True(GameCenter.i.PopUpManager.ShowThisPopUp("ht"));
	}

	/// <summary>Back answers yes only when yes is the only answer; forceNotClose keeps the pop-up and runs the action each tap.</summary>
	[Fact]
	public void GenericPopUpBackAndForceNotClose()
	{
		Start();
		Do("tap btnEn");
		ScreenManager sc = GameCenter.i.ScreenManager;
		int yes = 0, no = 0;
		sc.ShowPopUp(sc.ActualScreen, "PQuit", new PopUpGenericData(() => yes++));
		Assert.DoesNotContain("[PQuit]", Do("back"));
		Assert.Equal(1, yes);

		sc.ShowPopUp(sc.ActualScreen, "PQuit", new PopUpGenericData(() => yes++, () => no++));
		Assert.Contains("[PQuit]", Do("back"));
		Assert.DoesNotContain("[PQuit]", Do("tap btnNo"));
		sc.ShowPopUp(sc.ActualScreen, "PQuit", new PopUpGenericData(() => yes++, () => no++, true));
		Assert.Contains("[PQuit]", Do("back"));
		Assert.DoesNotContain("[PQuit]", Do("tap btnYes"));
		Assert.Equal(2, yes);
		Assert.Equal(1, no);

		sc.ShowPopUp(sc.ActualScreen, "PVersionNeeded", new PopUpGenericData(() => yes++) { forceNotClose = true });
		Assert.Contains("[PVersionNeeded]", Do("tap btnYes", "tap btnYes"));
		Assert.Equal(4, yes);
		Assert.Contains("btnPlay (button, locked)", Do());
	}
}
