/*
 * Drives the category roulette and the lottery reels with fixed seeds, so each 'drag btnRulet -4'
 * spin lands on a known outcome: a category card, the choose-category pop-up, or an ice-cube
 * reward. Categories() wipes the save files and restarts, so each seed begins from a first run.
 * Cash is read both on screen and from UserInfo, and restarts check that it was kept.
 */
using System.IO;
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RouletteTests : GameTest
{
	/// <summary>First start in a fresh save, past the language choice and the roulette tutorial.</summary>
	string Categories(int seed)
	{
		// GetFiles is not recursive, so only files directly in the save folder go and subfolders
		// stay.
		foreach (string file in Directory.GetFiles(Save)) File.Delete(file);
		Start(seed: seed);
		Assert.Contains("[PCategories]", Do("tap btnEn", "tap btnPlay"));
		return Do("tap btnYes");
	}

	[Fact]
	public void RouletteOpensTheCategoryAJokerPickOrIceCubes()
	{
		Start(seed: 4);
		Assert.DoesNotContain("[PChooseCategory]", Do("tap btnEn", "tap btnPlay", "drag btnRulet -4"));
		Do("tap btnYes");
		Words words = GameCenter.i.Words;
		while (!words.IsCategoryCompleted("jobs")) words.WordCompleted("jobs", words.GetWord("jobs"));
		string screen = Do("drag btnRulet -4");
		Assert.Contains("[PChooseCategory]", screen);
		Assert.Contains("btnJobs (button, locked)", screen);
		Assert.Contains("btnFood (button)", screen);
		Assert.Contains("txtCategory \"Food\"", Do("tap btnFood"));
		Assert.Equal("food", GameCenter.i.UserInfo.categoryPending);

		// Seed 14 lands on ten ice cubes: no category is pending, and soft cash goes from 100 to
		// 110, which the restart keeps.
		Categories(14);
		screen = Do("drag btnRulet -4");
		Assert.Contains("spriteLogo [smallIceCube]", screen);
		Assert.Contains("rewardQty \"x10\"", screen);
		Assert.Equal("", GameCenter.i.UserInfo.categoryPending);
		Assert.Contains("numSoftCash \"110\"", Do("tap btnOk"));
		Start(seed: 14);
		Assert.Equal(110, GameCenter.i.UserInfo.GetSoftCash);

		Categories(14);
		// Taking the reward through share still pays it, leaving 110, and the next spin opens a
		// category card.
		Do("drag btnRulet -4", "tap btnShare");
		Assert.Contains("[Category]", Do("drag btnRulet -4"));
		Assert.Equal(110, GameCenter.i.UserInfo.GetSoftCash);
	}

	[Fact]
	public void CategoryCardShowsProgressStartsOrRerolls()
	{
		Categories(11);
		GameCenter.i.Words.WordCompleted("tools", "HAMMER");
		string screen = Do("drag btnRulet -4");
		Assert.Contains("txtCategory \"Tools\"", screen);
		Assert.Contains("numPercent \"16.7% completed\"", screen);
		Assert.Contains("costRetryShot \"10\"", screen);
		// The reroll costs 10, so cash drops from 100 to 90 and no category stays pending.
		screen = Do("tap btnRetryShot");
		Assert.Contains("[Categories]", screen);
		Assert.Contains("numSoftCash \"90\"", screen);
		Assert.Equal("", GameCenter.i.UserInfo.categoryPending);

		GameCenter.i.PopUpManager.likeTimes = 10;
		Assert.Contains("[PLike]", Do("drag btnRulet -4"));
		Do("tap btnNo");
		// After SetSoftCash(-85) the 10-cube reroll cannot be paid and opens the Shop.
		GameCenter.i.UserInfo.SetSoftCash(-85);
		Assert.Contains("[Shop]", Do("tap btnRetryShot"));
		Do("back");
		Assert.Contains("[PPuHelp]", Do("tap btnStart"));
		Assert.Contains("[Gameplay]", Do("tap btnYes"));
	}

	[Fact]
	public void LotteryCostsAGoldCubeAndPaysAWin()
	{
		Categories(5);
		Assert.Contains("[PNoGoldCubes]", Do("tap btnLottery"));
		Do("tap btnYes");
		GameCenter.i.UserInfo.SetHardCash(1);
		GameCenter.i.PersistData.SaveUserInfo();
		Assert.Contains("numHardCash \"1\"", Do("tap btnSettings", "tap btnFacebook", "back", "tap btnLottery"));
		// The spin costs the single gold cube, and seed 5 wins ten ice cubes, taking soft cash
		// from 100 to 110.
		string screen = Do("drag btnRulet -4");
		Assert.Contains("numHardCash \"0\"", screen);
		Assert.Contains("top [loterryTopWon]", screen);
		Assert.Contains("spriteLogo [smallIceCube]", screen);
		Assert.Contains("rewardQty \"x10\"", screen);
		Assert.Equal(110, GameCenter.i.UserInfo.GetSoftCash);
		screen = Do("tap btnShare");
		Assert.Contains("top [loterryTop]", screen);
		Assert.DoesNotContain("[PLotteryReward]", screen);
		Assert.Contains("[PNoGoldCubes]", Do("drag btnRulet -4"));
		Assert.Contains("[Shop]", Do("tap btnExtra"));

		Start(seed: 2);
		Assert.Equal(0, GameCenter.i.UserInfo.GetHardCash);
		Assert.Equal(110, GameCenter.i.UserInfo.GetSoftCash);
	}

	/// <summary>The reels stop on the outcome that is paid, and back stays locked until the prize pop-up opens.</summary>
	[Fact]
	public void LotteryPaysWhatTheReelsStopOnAndWaitsForThePrize()
	{
		Categories(5);
		GameCenter.i.UserInfo.SetHardCash(1);
		Do("tap btnLottery");
		Lottery lottery = (Lottery)GameCenter.i.ScreenManager.ActualScreen;
		// ExternalCall starts a spin directly, and after 0.5 s the sprite at index 6 of the first
		// reel is read. Once the reels stop, back must leave the Lottery screen open, and the won
		// logo must be that sprite.
		lottery.ExternalCall();
		Engine.Run(0.5f);
		string firstReel = lottery.list1[6].spriteName;
		Engine.Run(1.4f);
		string screen = Do("tap btnBack");
		Assert.Contains("[Lottery]", screen);
		Assert.Contains("spriteLogo [" + firstReel + "]", screen);
	}

	[Fact]
	public void LotteryLinesMatchOnlyOnAWin()
	{
		Categories(1);
		GameCenter.i.UserInfo.SetHardCash(30);
		Do("tap btnLottery");
		int wins = 0;
		for (int i = 0; i < 30; i++)
		{
			string screen = Do("drag btnRulet -4");
			// Each reel lists seven sprites, and k % 7 == 6 keeps the one at index 6 of each, the
			// slot read from list1[6] above, giving one line of three.
			string[] line = Regex.Matches(screen, @"list\d \[(\w+)\]").Select(m => m.Groups[1].Value).Where((s, k) => k % 7 == 6).ToArray();
			Match won = Regex.Match(screen, @"spriteLogo \[(\w+)\]");
			if (won.Success)
			{
				wins++;
				// A win needs both outer reels on the prize, with the middle one on the prize or
				// joker; a loss needs the outer two to differ.
				Assert.Equal(new[] { won.Groups[1].Value, won.Groups[1].Value }, new[] { line[0], line[2] });
				Assert.Contains(line[1], new[] { won.Groups[1].Value, "joker" });
				Do("tap btnOk");
			}
			else Assert.NotEqual(line[0], line[2]);
		}
		// Thirty spins at seed 1 must include at least one win and one loss.
		Assert.InRange(wins, 1, 29);
	}
}
