/*
 * Plays word rounds through tap and drag commands, then checks the returned screen text and
 * GameCenter.i state. Play clears the save folder and starts with a seed, and seed 1 lands on the
 * six-letter HAMMER in tools. Restarting with the same seed then shows what was saved. Soft cash
 * starts at 100 here and SetSoftCash adds its argument, so costs and rewards appear as exact
 * numbers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class WordTests : GameTest
{
	/// <summary>First start, spin (the seed picks the category), Start, past the help pop-ups: the round shows.</summary>
	string Play(int seed)
	{
		// Deleting every saved file makes each round a true first start, so no pending word from
		// an earlier test carries over.
		foreach (string file in Directory.GetFiles(Save)) File.Delete(file);
		Start(seed: seed);
		// The seed fixes where the roulette drag stops, so each seed gives a known category and
		// word.
		Do("tap btnEn", "tap btnPlay", "tap btnYes", "drag btnRulet -4", "tap btnStart", "tap btnYes");
		return Do("tap btnYes");
	}

	/// <summary>The scrambled letters in button order (CharButton 1, 2, ...).</summary>
	static string Letters(string screen)
	{
		// Each CharButton line is followed by a letter line; the one captured character, space
		// included, is joined in match order.
		return string.Concat(Regex.Matches(screen, "CharButton .*\n *letter \"(.)\"").Select(m => m.Groups[1].Value));
	}

	static string Sorted(string s)
	{
		return string.Concat(s.OrderBy(c => c));
	}

	[Fact]
	public void WordRoundTakesTapsAndSavesThePendingWord()
	{
		string screen = Play(1);
		string letters = Letters(screen);
		Assert.Contains("txtMessage \"Make the word!\"", screen);
		Assert.Equal("AEHMMR", Sorted(letters));
		Assert.NotEqual("HAMMER", letters);
		Assert.Contains("txtMessage \"" + letters.Substring(0, 2) + "\"", Do("tap CharButton 1", "tap CharButton 2"));
		// Tapping a used button again takes its letter back out, leaving only the second letter.
		Assert.Contains("txtMessage \"" + letters[1] + "\"", Do("tap CharButton 1"));
		Assert.Contains("txtMessage \"Make the word!\"", Do("tap btnClear"));
		Assert.Contains("[Incorrect]", Answer("REMMAH"));

		// The unanswered word was saved as pending, and the language button stays locked while it
		// is.
		Start(seed: 1);
		Assert.Equal("HAMMER", GameCenter.i.UserInfo.wordPending);
		Assert.Contains("[PGamePending]", Do("tap btnPlay"));
		Assert.Contains("btnLanguage (button, locked)", Do("tap btnSettings"));
		screen = Do("back", "tap btnContinue");
		Assert.Contains("txtTitle \"Tools\"", screen);
		Assert.Equal("AEHMMR", Sorted(Letters(screen)));
		screen = Answer("HAMMER");
		Assert.Contains("[Correct]", screen);
		Assert.Contains("word \"HAMMER\"", screen);
	}

	[Fact]
	public void PowerUpsShowHelpOnceChargeOrOpenShop()
	{
		string screen = Play(1);
		Assert.Contains("[PShuffle]", Do("tap btnPowerUpShuffle"));
		screen = Do("tap btnYes");
		Assert.Contains("numSoftCash \"95\"", screen);
		Assert.Equal("AEHMMR", Sorted(Letters(screen)));
		Assert.DoesNotContain("[PShuffle]", screen = Do("tap btnPowerUpShuffle"));
		// The help pop-up shows only on first use; each shuffle costs 5, so cash goes from 100 to
		// 95 and then 90.
		Assert.Contains("numSoftCash \"90\"", screen);

		Assert.Contains("[PFirstLetter]", Do("tap btnPowerUpFirstLetter"));
		screen = Do("tap btnYes");
		// First letter costs 10 (90 to 80), puts H in the message and locks itself for the round.
		Assert.Contains("numSoftCash \"80\"", screen);
		Assert.Contains("txtMessage \"H\"", screen);
		Assert.Contains("firstLetter [firstLetterMark]", screen);
		Assert.Contains("btnPowerUpFirstLetter (button, locked)", screen);

		Assert.Contains("[FbHelp]", Do("tap btnPoweUpHelp"));
		screen = Do("tap btnYes");
		Assert.Contains("[PPostSucceed]", screen);
		Assert.Contains("numSoftCash \"65\"", screen);

		Assert.Contains("btnPowerUpFirstLetter (button, locked)", Do("tap btnYes"));
		Do("tap CharButton 1");
		Assert.Contains("[PNextWord]", Do("tap btnPowerUpNextWord"));
		screen = Do("tap btnYes");
		// Next word costs 20 (65 to 45), unlocks first letter, clears the typed letters and loads
		// a new pending word.
		Assert.Contains("numSoftCash \"45\"", screen);
		Assert.Contains("btnPowerUpFirstLetter (button)", screen);
		Assert.Contains("txtMessage \"Make the word!\"", screen);
		Assert.DoesNotContain("btnClear", screen);
		Assert.Equal(Sorted(GameCenter.i.UserInfo.wordPending), Sorted(Letters(screen)));

		GameCenter.i.UserInfo.SetSoftCash(-30);
		// With 45 - 30 = 15 left, the 20-cube next word opens the shop and charges nothing.
		Assert.Contains("[Shop]", Do("tap btnPowerUpNextWord"));
		Assert.Equal(15, GameCenter.i.UserInfo.GetSoftCash);
	}

	[Fact]
	public void CorrectMarksTheWordSolvedAndPaysTheReward()
	{
		Play(1);
		string screen = Answer("HAMMER");
		Assert.Contains("[Correct]", screen);
		Assert.Contains("[PIceCubes]", screen);
		screen = Do("tap btnYes");
		Assert.Contains("btnContinue (button)", screen);
		Assert.Contains("[PPostSucceed]", Do("tap btnShare"));
		Do("tap btnYes");
		Assert.Contains("[PNoGoldCubes]", Do("tap btnLottery"));
		screen = Do("tap btnYes");
		Assert.Contains("[Categories]", screen);
		// A prompt correct answer pays 5, so cash goes from 100 to 105.
		Assert.Contains("numSoftCash \"105\"", screen);

		Start(seed: 1);
		Assert.Equal(1, GameCenter.i.Words.GetToolsWonCount);
		// Tools holds six words, so one solved word gives 1/6 = 16.7%; TimesToGold counts solved
		// words toward the fifth.
		Assert.Equal("16.7%", GameCenter.i.Words.GetCategoryPercent("tools"));
		Assert.Equal(105, GameCenter.i.UserInfo.GetSoftCash);
		Assert.Equal(1, GameCenter.i.UserInfo.TimesToGold);
		Assert.DoesNotContain("[PGamePending]", Do("tap btnPlay"));
	}

	[Fact]
	public void IncorrectRetriesAsksHelpOrResigns()
	{
		string letters = Letters(Play(1));
		string screen = Answer("REMMAH");
		Assert.Contains("costResign \"10\"", screen);
		Assert.Contains("costHelp \"15\"", screen);
		Assert.Equal(letters, Letters(Do("tap btnRetry")));
		Answer("REMMAH");
		Assert.Contains("[FbHelp]", Do("tap btnHelp"));
		// Help costs 15: 100 to 85.
		Assert.Contains("numSoftCash \"85\"", Do("tap btnYes"));
		Assert.Contains("[PResign]", Do("tap btnResign"));
		Assert.Contains("[PSureResign]", Do("tap btnYes"));
		screen = Do("tap btnNo");
		Assert.Contains("[Incorrect]", screen);
		// Declining the confirmation keeps 85; resigning takes 10 only once confirmed, which gives
		// 75.
		Assert.Contains("numSoftCash \"85\"", screen);
		Assert.Contains("[PSureResign]", Do("tap btnResign"));
		screen = Do("tap btnYes");
		Assert.Contains("[Categories]", screen);
		Assert.Contains("numSoftCash \"75\"", screen);
		Assert.Contains("btnLanguage (button)", Do("tap btnSettings"));

		Start(seed: 1);
		// Resigning leaves an empty pending word and unlocks the language button.
		Assert.Equal("", GameCenter.i.UserInfo.wordPending);
		Assert.DoesNotContain("[PGamePending]", Do("tap btnPlay"));
	}

	[Fact]
	public void PendingWordCancelsForAPriceAndPendingCategoryReopens()
	{
		Play(1);
		Start(seed: 1);
		Assert.Contains("puCost \"10\"", Do("tap btnPlay"));
		string screen = Do("tap btnCancel");
		Assert.DoesNotContain("[PGamePending]", screen);
		// Cancelling the pending word costs 10: 100 to 90.
		Assert.Contains("numSoftCash \"90\"", screen);
		Assert.Contains("[Category]", Do("drag btnRulet -4"));
		string category = GameCenter.i.UserInfo.categoryPending;

		Start(seed: 1);
		Assert.Contains("[PCategoryPending]", Do("tap btnPlay"));
		// 90 - 85 = 5 is below the 10-cube cancel price, so the shop opens and the saved category
		// still reopens on Continue.
		GameCenter.i.UserInfo.SetSoftCash(-85);
		Assert.Contains("[Shop]", Do("tap btnCancel"));
		screen = Do("back", "tap btnContinue");
		Assert.Contains("[Category]", screen);
		Assert.Contains("penguinSprite [" + category + "]", screen);
	}

	[Fact]
	public void RewardFollowsAnswerTimeAndEveryFifthWordGivesAGoldCube()
	{
		Play(3);
		// Seconds waited before each answer; the rewards fall by one per word (5, 4, 3, 2, 1),
		// which cash + 5 - i checks.
		int[] waits = { 0, 13, 23, 38, 55 };
		for (int i = 0; i < 5; i++)
		{
			if (i > 0) Do("drag btnRulet -4", "tap btnStart");
			int cash = GameCenter.i.UserInfo.GetSoftCash;
			string screen = Do("wait " + waits[i]);
			screen = Answer(GameCenter.i.UserInfo.wordPending);
			Assert.Contains("[Correct]", screen);
			Assert.Equal(i == 4, screen.Contains("[PGoldIceWon]"));
			while (Regex.IsMatch(screen, @"^\[P", RegexOptions.Multiline)) screen = Do("tap btnYes");
			Assert.Equal(i == 4, screen.Contains("cubeGold [GoldIceSmall]"));
			screen = Do("tap btnContinue");
			Assert.Contains("numSoftCash \"" + (cash + 5 - i) + "\"", screen);
			Assert.Contains("numHardCash \"" + (i == 4 ? 1 : 0) + "\"", screen);
		}
		// After five solved words the gold counter is back at 0.
		Assert.Equal(0, GameCenter.i.UserInfo.TimesToGold);
	}

	[Fact]
	public void ScrambleNeverShowsTheAnswerAndKeepsSpaces()
	{
		string screen = Play(12);
		Do("tap btnPowerUpShuffle");
		// CAT has only five other orders, so 19 shuffles give a repeat of the answer many chances
		// to appear.
		for (int i = 0; i < 19; i++)
		{
			string letters = Letters(screen = Do(i == 0 ? "tap btnYes" : "tap btnPowerUpShuffle"));
			Assert.Equal("ACT", Sorted(letters));
			Assert.NotEqual("CAT", letters);
		}

		screen = Play(20);
		Do("tap btnPowerUpShuffle");
		for (int i = 0; i < 19; i++)
		{
			// The screen is checked before each tap, so the first pass checks the scramble that
			// Play returned.
			string letters = Letters(screen);
			Assert.NotEqual("HOT DOG", letters);
			// The space stays at index 3, and the letters of HOT stay in the first three places.
			Assert.Equal(' ', letters[3]);
			Assert.Equal("HOT", Sorted(letters.Substring(0, 3)));
			screen = Do(i == 0 ? "tap btnYes" : "tap btnPowerUpShuffle");
		}
		Assert.Contains("word \"HOT DOG\"", Answer("HOT DOG"));
	}

	[Fact]
	public void InvitesPayOneCubeAFriendUpTo50()
	{
		Play(1);
		GameCenter.i.UserInfo.SetSoftCash(-90);
		// 100 - 90 = 10 cubes, so a wrong answer shows the few-cubes pop-up; accepting invites 50
		// friends at one cube each, so 10 + 50 = 60.
		Assert.Contains("[PFewCubes]", Answer("REMMAH"));
		string screen = Do("tap btnYes");
		Assert.Contains("You invited 50 friends and won 50 ice cubes!", screen);
		Assert.Contains("numSoftCash \"60\"", screen);
		Do("tap btnOk", "tap btnRetry");
		GameCenter.i.UserInfo.SetSoftCash(-50);
		Answer("HAMMER");
		// 60 - 50 = 10, plus the reward for the correct answer, gives 15; inviting ten friends
		// then adds 10 to reach 25.
		Assert.Contains("[PFewCubes]", Do("tap btnYes"));
		Assert.DoesNotContain("[PFewCubes]", Do("tap btnNo"));
		Assert.Contains("You invited 10 friends and won 10 ice cubes!", Do("tap btnInviteFriends"));
		Assert.Equal(25, GameCenter.i.UserInfo.GetSoftCash);
	}

	[Fact]
	public void WordsCountCompletionAndPercentages()
	{
		Start();
		Do("tap btnEs", "tap btnPlay", "tap btnYes");
		Words words = GameCenter.i.Words;
		Assert.Equal("0.0%", words.GetCategoryPercent("tools"));
		foreach (string word in new[] { "MARTILLO", "SIERRA", "LLAVE", "TALADRO" }) words.WordCompleted("tools", word);
		// The Spanish tools category holds six words, so four solved give 4/6 = 66.7%.
		Assert.Equal("66.7%", words.GetCategoryPercent("tools"));
		Assert.False(words.isLastWord("tools"));
		words.WordCompleted("tools", "ALICATE");
		string screen = Do("drag btnRulet -4", "tap btnStart", "tap btnYes", "tap btnYes");
		// After five words are solved the next one is the last, so next word stays locked even
		// after a shuffle.
		Assert.Contains("btnPowerUpNextWord (button, locked)", screen);
		Assert.Contains("btnPowerUpNextWord (button, locked)", Do("tap btnPowerUpShuffle", "tap btnYes"));
		Assert.False(words.IsCategoryCompleted("tools"));
		screen = Answer("TIJERAS");
		while (!screen.Contains("[PCatWon]")) screen = Do("tap btnYes");
		Assert.True(words.IsCategoryCompleted("tools"));
		Assert.Equal("100.0%", words.GetCategoryPercent("tools"));
		Assert.False(words.IsGameCompleted());

		Start();
		screen = Do("tap btnPlay");
		Assert.Contains("toolsSprite [toolIconOn]", screen);
		// After the restart tools shows its on icon, its roulette slot is gone, and two joker
		// sprites appear.
		Assert.Equal(2, Regex.Matches(screen, @"ruletSprites \[joker\]").Count);
		Assert.DoesNotContain("ruletSprites [tools]", screen);
		words = GameCenter.i.Words;
		Assert.True(words.IsCategoryCompleted("tools"));
		foreach (string c in new[] { "jobs", "animals", "countries", "fruits", "food" })
			while (!words.IsCategoryCompleted(c)) words.WordCompleted(c, words.GetWord(c));
		Assert.True(words.IsGameCompleted());
		words.ResetGame();
		Assert.False(words.IsCategoryCompleted("food"));
		Assert.Equal("0.0%", words.GetCategoryPercent("tools"));
	}
}
