/*
 * Reads every public string field of ScreenManager by reflection and opens each id not listed as
 * needing data, with null data. Each screen gets one second of frames, must be active with no
 * engine errors, and is destroyed before the next.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
	[Fact]
	public void EveryDestinationWithoutDataOpensThroughScreenManager()
	{
		Start();
		Do("tap btnEn");
		ScreenManager sc = GameCenter.i.ScreenManager;
		string[] needData = { sc.TOP, sc.LOADER, sc.SHOP_TILE, sc.SP_CASHDISPLAY, sc.CATEGORY, sc.GAMEPLAY, sc.CORRECT, sc.INCORRECT, sc.SETTINGS,
			sc.P_CATEGORYWON, sc.P_CHOOSE, sc.P_CHOOSE_LANG, sc.P_INVITED_FRIENDS, sc.P_LOTTERY_REWARD, sc.P_CAT_PENDING, sc.P_GAME_PENDING };
		foreach (string path in typeof(ScreenManager).GetFields().Select(f => f.GetValue(sc)).OfType<string>().Except(needData))
		{
			sc.ShowPopUp(sc.ActualScreen, path, null);
			Engine.Run(1);
			GameObject opened = Engine.Objects().Last(g => g.GetComponent<ScreenBase>() != null && g.GetComponent<ScreenBase>().ScreenId == path);
			Assert.True(opened.activeInHierarchy, path);
			Assert.Empty(Engine.Errors);
			Object.Destroy(opened);
		}
	}
}
