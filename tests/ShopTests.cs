/*
 * Drives the shop with tap commands and the billing test hook. A purchase succeeds only after
 * GoogleIAB.approveForTest has marked its article, and its effect must survive a fresh Start.
 * Unknown article ids and unapproved purchases are checked directly on GameCenter.i.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>Tiles per cash article; unpaid gives PError; approved ones credit cubes or remove ads, and it is saved.</summary>
	[Fact]
	public void ShopSellsCashArticles()
	{
		Start();
		string screen = Do("tap btnEn", "tap btnPlay", "tap btnYes", "tap btnShop");
		Assert.Equal(6, Regex.Matches(screen, "btnBuy").Count);
		Assert.Contains("numQty \"x1000\"\n      numCost \"USD$ 3.99\"\n        numDiscount \"20%\"", screen);
		Assert.Contains("lblNoAds \"No ads\"\n      numCost \"USD$ 2.99\"", screen);
		// Nothing is approved yet, so the first article answers with the error pop-up.
		Assert.Contains("[PError]", Do("tap btnBuy 1"));
		GoogleIAB.approveForTest(CashArticles.SMALL_ICE);
		// Approval comes before the tap; btnYes first closes the previous pop-up.
		Assert.Contains("[PPurchaseSuccess]", Do("tap btnYes", "tap btnBuy 1"));
		GoogleIAB.approveForTest(CashArticles.NO_ADS);
		Assert.Contains("[PPurchaseSuccess]", Do("tap btnYes", "tap btnBuy 6"));
		screen = Do("tap btnYes", "tap btnClose", "tap btnShop");
		// Buying NO_ADS removes its row, so six buy buttons drop to five.
		Assert.Equal(5, Regex.Matches(screen, "btnBuy").Count);
		Assert.DoesNotContain("No ads", screen);
		Assert.Contains("numSoftCash \"200\"", screen);
		// A new Start reloads from the save, so cash and the ads flag must have been stored.
		Start();
		Assert.Contains("numSoftCash \"200\"", Do("tap btnPlay"));
		Assert.True(GameCenter.i.UserInfo.HasAdsPurchase);
	}

	/// <summary>Unknown article ids throw; unpaid purchases answer false once each and leave the cash alone.</summary>
	[Fact]
	public void UnknownIdsAndUnpaidPurchases()
	{
		Start();
		Assert.Throws<UnityException>(() => GameCenter.i.CashArticles.Get("desordenados.huge.ice"));
		Assert.Throws<UnityException>(() => GameCenter.i.PowerUpArticles.Get("xx"));
		string answers = "";
		GameCenter.i.BillingPlugin.InitPurchase(CashArticles.SMALL_GOLD, r => answers += r);
		Do("wait 1");
		GameCenter.i.BillingPlugin.InitPurchase(CashArticles.SMALL_GOLD, r => answers += r);
		Do("wait 1");
		// Each answer arrives during a wait, so two unapproved calls append False twice and hard
		// cash stays 0.
		Assert.Equal("FalseFalse", answers);
		Assert.Equal(0, GameCenter.i.UserInfo.GetHardCash);
	}
}
