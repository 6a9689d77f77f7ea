/*
 * Runs the category roulette screen. On opening it lights the icons of completed categories,
 * builds an eight-entry pool of outcomes and lays it onto the roulette sprites, so the outcome is
 * chosen before any spin and drawn on the last sprite. ScreenReady then walks a popup chain in
 * CheckPopUps, and each popup calls back into it; riel is enabled only when the chain ends.
 * ExternalCall plays a random spin and saves the chosen category as pending. AnimationEnd then
 * routes the outcome to a category pick, a soft-cash reward or the category screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Categories Screen
/// Handle the screen of the categories list
/// </summary>
public class Categories : ScreenBase
{
	//Buttons
	public Button btnProfile, btnShop, btnLottery;
	public GameObject rulet;

	/// <summary>
	/// ExternalCall plays one of these clips, picked uniformly at random, so the array needs at
	/// least one entry.
	/// </summary>
	public string[] animationsNames;

	public tk2dBaseSprite[] ruletSprites;

	/// <summary>
	/// Pool built by FillList and emptied by AssignCategories while it fills the sprites, so it
	/// must be rebuilt before each new deal.
	/// </summary>
	List<string> ruletElements;
	/// <summary>
	/// Outcome of the next spin, set by AssignCategories before the animation and read by
	/// ExternalCall and AnimationEnd; ChooseCallback overwrites it after a joker.
	/// </summary>
	string categoryId;

	public UserDisplay userDisplay;
	public tk2dBaseSprite toolsSprite, countriesSprite, fruitsSprite, animalsSprite, foodSprite, jobSprite;
	public tk2dTextMesh numSoftCash, numHardCash;
	public AnimationsCallbacks _animCallbacks;

	public RielDetection riel;

	/// <summary>
	/// Start this instance
	/// </summary>
	protected override void Opening()
	{
		base.Opening();
		Gc.GAnalyticsPlugin.LogEvent("[to][CATEGORIES]");
		Gc.MonetizationManager.ShowBanner();

		riel.DisableRiel();
		//Show the buttons in the topbar.
		Gc.topBar.ShowButtons();

		//Show the number of Ice Cubes on screen
		SetCash();

		//Fill image on details.
		userDisplay.FillPhoto();
		
		//Set up the end callback of the roulette animation
		_animCallbacks.SetEndCallback(AnimationEnd);

		if(Gc.Words.isToolsCompleted())
		{
			toolsSprite.SetSprite("toolIconOn");
		}
		if(Gc.Words.isCountriesCompleted())
		{
			countriesSprite.SetSprite("countriesIconOn");
		}
		if(Gc.Words.isAnimalsCompleted())
		{
			animalsSprite.SetSprite("animalsIconOn");
		}
		if(Gc.Words.isFruitsCompleted())
		{
			fruitsSprite.SetSprite("fruitsIconOn");
		}
		if(Gc.Words.isFoodCompleted())
		{
			foodSprite.SetSprite("foodIconOn");
		}
		if(Gc.Words.isJobsCompleted())
		{
			jobSprite.SetSprite("jobsIconOn");
		}

		// FillList must run first, because AssignCategories reads entries from the list it builds
		// and removes them.
		FillList();
		AssignCategories();
	}

	/// <summary>
	/// On screen update text
	/// </summary>
	protected override void OnUpdateText()
	{
		base.OnUpdateText();
		Gc.topBar.SetTitle("txtTidyUp");
		SetCash();
	}

	/// <summary>
	/// Commit is needed for the new text to render; OnUpdateText calls this too, so the balances
	/// refresh whenever the screen's text does.
	/// </summary>
	void SetCash()
	{
		numSoftCash.text = Gc.UserInfo.GetSoftCash.ToString();
		numSoftCash.Commit();
		numHardCash.text = Gc.UserInfo.GetHardCash.ToString();
		numHardCash.Commit();
	}

	///<summary>
	/// On Back action
	/// </summary>
	protected override void OnBack()
	{
		base.OnBack();

		PopUpGenericData popUpData = new PopUpGenericData(CloseGame, NoCloseGame);
		Gc.GAnalyticsPlugin.LogEvent("[Opening]:[PopUpQuit]");
		OpenPopUp(Sc.P_QUIT, popUpData);
	}

	/// <summary>
	/// Closes the game.
	/// </summary>
	void CloseGame()
	{
		Gc.GAnalyticsPlugin.LogEvent("[Response]:[Closing Game]");
		UnityEngine.Application.Quit();
	}

	/// <summary>
	/// Keeps the game open.
	/// </summary>
	void NoCloseGame()
	{
		Gc.GAnalyticsPlugin.LogEvent("[Response]:[Not Closing Game]");
	}


	protected override void ScreenReady()
	{
		base.ScreenReady();
		// CheckPopUps enables riel only after every pending popup has been handled.
		CheckPopUps();

		riel.SetDefaultPos();
	}

	void CheckPopUps()
	{
		// Each popup gets CheckPopUps, or an action that ends by calling it, as its callback, so
		// closing one re-runs these checks from the top until the final else enables riel.
		if(Gc.PopUpManager.ShowThisPopUp("ct")) //Category Tutorial
		{
			PopUpGenericData data = new PopUpGenericData(CheckPopUps);
			data.popupId = "ct";
			OpenPopUp(Sc.P_CATEGORIES_HELP, data, true);
			return;
		}
		else if(!Gc.UserInfo.neverShowRateApp && Gc.UserInfo.showRateApp)
		{
			Gc.GAnalyticsPlugin.LogEvent("[Opening]:[PopUpRateApp]");
			// The flag is cleared before the popup opens, so the rate prompt appears once each
			// time Correct sets showRateApp after a gold cube.
			Gc.UserInfo.showRateApp = false;
			PopUpGenericData data = new PopUpGenericData(RateAppPositive, RateAppNegative, RateAppNever);
			OpenPopUp(Sc.P_RATE, data, true);
		}
		else
		{
			// A pending value other than the two non-category outcomes means a category was left
			// unfinished; a pending word means gameplay had started, so the gameplay screen is
			// offered instead of the category screen.
			if(Gc.UserInfo.categoryPending != string.Empty && 
			   Gc.UserInfo.categoryPending != "joker" && 
			   Gc.UserInfo.categoryPending != "smallIceCube")
			{

				if(Gc.UserInfo.wordPending != string.Empty)
				{
					Gc.GAnalyticsPlugin.LogEvent("[CATEGORIES]:[Pending Word]");
					PPendingData pendingData = new PPendingData();
					pendingData.continueAction = ContinueGame;
					pendingData.cancelAction = CheckPopUps;
					pendingData.pId = "rg";
					OpenPopUp(Sc.P_GAME_PENDING, pendingData);
				}
				else
				{
					Gc.GAnalyticsPlugin.LogEvent("[CATEGORIES]:[Pending Category]");
					PPendingData pendingData = new PPendingData();
					pendingData.continueAction = ContinueCategory;
					pendingData.cancelAction = CheckPopUps;
					pendingData.pId = "rs";
					OpenPopUp(Sc.P_CAT_PENDING, pendingData);
				}
			}
			else
				riel.EnableRiel();
		}
	}

	void RateAppPositive()
	{
		Gc.GAnalyticsPlugin.LogEvent("[Response]:[RateApp:Yes]");
		UnityEngine.Application.OpenURL(Gc.GameData.GetGameLink);
		CheckPopUps();
	}

	void RateAppNegative()
	{
		Gc.GAnalyticsPlugin.LogEvent("[Response]:[RateApp:No]");
		CheckPopUps();
	}

	void RateAppNever()
	{
		Gc.GAnalyticsPlugin.LogEvent("[Response]:[RateApp:Never]");
		CheckPopUps();
		// showRateApp is already false, so calling CheckPopUps before setting the never flag
		// cannot reopen the rate popup.
		Gc.UserInfo.neverShowRateApp = true;
		Gc.PersistData.SaveUserInfo();
	}

	void ContinueCategory()
	{
		Gc.GAnalyticsPlugin.LogEvent("[CATEGORIES]:[Continue Category]");
		CategoryData data = new CategoryData(Gc.UserInfo.categoryPending);
		GoTo(Sc.CATEGORY, data);
	}

	void ContinueGame()
	{
		Gc.GAnalyticsPlugin.LogEvent("[CATEGORIES]:[Continue Word]");
		GameplayData data = new GameplayData();
		data.categoryId = Gc.UserInfo.categoryPending;
		data.wordTarget = Gc.UserInfo.wordPending;
		GoTo(Sc.GAMEPLAY, data);
	}
	void AssignCategories()
	{
		// The int overload excludes the upper bound, so rolls 0..7 (8 of 100 values) take the else
		// branch and select "smallIceCube" at index 7.
		int rollPercent = UnityEngine.Random.Range(0, 100);

		if(rollPercent >= 8)
		{
			// The exclusive bound limits this to indices 0..6, so the entry at index 7 comes only
			// from the else branch; every completed category adds a joker to these seven.
			int index = UnityEngine.Random.Range(0, ruletElements.Count - 1);
			categoryId = ruletElements[index];
		}
		else
		{
			categoryId = ruletElements[7];
		}
		// Slot 7 shows the outcome. Remove drops the first equal string, which leaves seven
		// entries for slots 0..6; any duplicate jokers are interchangeable.
		ruletSprites[7].SetSprite(categoryId);
		ruletElements.Remove(categoryId);

		// i fixes the count at 7 before the list shrinks. Each pass moves a random remaining entry
		// into slot j, which gives a random permutation of the rest.
		for(int i = ruletElements.Count, j = 0; j < i; j++)
		{
			int jIndex = UnityEngine.Random.Range(0, ruletElements.Count);
			ruletSprites[j].SetSprite(ruletElements[jIndex]);
			ruletElements.Remove(ruletElements[jIndex]);
		}
	}

	void FillList()
	{
		ruletElements = new List<string>();

		// Order matters: AssignCategories expects "smallIceCube" as the eighth entry, at index 7.
		ruletElements.Add((!Gc.Words.isToolsCompleted())? "tools" : "joker");
		ruletElements.Add((!Gc.Words.isCountriesCompleted())? "countries" : "joker");
		ruletElements.Add((!Gc.Words.isAnimalsCompleted())? "animals" : "joker");
		ruletElements.Add((!Gc.Words.isFruitsCompleted())? "fruits" : "joker");
		ruletElements.Add((!Gc.Words.isFoodCompleted())? "food" : "joker");
		ruletElements.Add((!Gc.Words.isJobsCompleted())? "jobs" : "joker");
		ruletElements.Add("joker");

		ruletElements.Add("smallIceCube");
	}

	/// <summary>
	/// Register any buttons in the screen that need action.
	/// </summary>
	protected override void RegisterButtons()
	{
		base.RegisterButtons();
		RegisterButton(btnShop, Shop);
		RegisterButton(btnLottery, Lottery);
		RegisterButton(btnProfile, GoProfile);
	}

	void GoProfile()
	{	
		GoTo(Sc.PROFILE);
	}

	/// <summary>
	/// External call to start the rullete animation.
	/// </summary>
	public override void ExternalCall()
	{
		base.ExternalCall();

		LockAllButtons();

		AudioManager.instance.PlaySound(23);

		riel.DisableRiel();

		int index = UnityEngine.Random.Range(0, animationsNames.Length);

		rulet.animation.Play(animationsNames[index]);

		// Only real categories are saved as pending, so CheckPopUps can offer to resume a spin
		// that never reached AnimationEnd.
		if(categoryId != "joker" && categoryId != "smallIceCube")
		{
			Gc.UserInfo.categoryPending = categoryId;
			Gc.PersistData.SaveUserInfo();
		}
	}

	/// <summary>
	/// Enables all buttons.
	/// </summary>
	void EnableAllButtons()
	{
		Gc.ButtonsManager.EnableGameTouch();

		btnShop.EnableButton();
		btnLottery.EnableButton();
	}

	/// <summary>
	/// Disables all buttons.
	/// </summary>
	void LockAllButtons()
	{
		Gc.ButtonsManager.DisableGameTouch();

		btnShop.LockButton();
		btnLottery.LockButton();
	}

	/// <summary>
	/// Shop action.
	/// </summary>
	void Shop()
	{
		OpenPopUp(Sc.SHOP, true);
	}
	
	/// <summary>
	/// Lottery action.
	/// </summary>
	void Lottery()
	{
		if(Gc.UserInfo.GetHardCash <= 0)//Actually No Gold Ice Cube
		{
			PopUpGenericData data = new PopUpGenericData(null, Shop, true);
			OpenPopUp(Sc.P_NOGOLDCUBES, data);
		}
		else
		{
			GoTo(Sc.LOTTERY);
		}
	}

	/// <summary>
	/// Callback of the chooise category logic.
	/// </summary>
	void ChooseCallback(string cat)
	{
		// The picked id replaces the joker, and AnimationEnd runs again, now routing through its
		// other branches.
		categoryId = cat;
		AnimationEnd();
	}

	/// <summary>
	/// Rewards callback.
	/// </summary>
	void RewardCallback()
	{
		// Rebuilds the pool and deals again, because the previous deal emptied ruletElements.
		rulet.animation.Play("RuletRepos");

		FillList();

		AssignCategories();
	}

	string rewardQty;
	private void Share()
	{
		Dictionary<string, string> replace = new Dictionary<string, string>();
		replace.Add("user", Gc.UserInfo.FirstName);
		replace.Add("qty", rewardQty);

		Gc.GAnalyticsPlugin.LogEvent("[CATEGORIES]:[Sharing Reward]");
		Gc.FacebookPlugin.ShareMessageWithLinkAndImage(
			Gc.Localization.GetText("postIceReward", replace),
			"http://imagizer.imageshack.us/v2/xq90/843/xdbu.png",
			ShareCallback
			);
		// The roulette resets at once and does not wait for ShareCallback.
		RewardCallback();
	}

	private void ShareCallback(string error)
	{
		if(error != string.Empty)
		{
			Gc.GAnalyticsPlugin.LogEvent("[CATEGORIES]:[Sharing]:[Error]");
			OpenPopUp(Sc.P_ERROR);
		}
		else
		{
			Gc.GAnalyticsPlugin.LogEvent("[CATEGORIES]:[Sharing]:[Succeed]");
		}
	}

	void AnimationEnd()
	{
		riel.EnableRiel();

		switch(categoryId)
		{
		case "joker":
			AudioManager.instance.PlaySound(20);
			PChooseCategoryData chooseData = new PChooseCategoryData();
			chooseData.callback = ChooseCallback;
			OpenPopUp(Sc.P_CHOOSE, chooseData);
			break;


		case "smallIceCube":
			AudioManager.instance.PlaySound(AudioManager.SLOT_WIN);

			// The display captures the balance before SetSoftCash is called with the same
			// localized amount, so it can show the addition.
			SelfCashDisplayData data = new SelfCashDisplayData();
			data.actualSoftCash = Gc.UserInfo.GetSoftCash;
			data.cashToAdd = Gc.Localization.GetIntFromText("rSmallIC");
			data.isSoftCash = true;
			Sc.CreateSelfPopUp(Sc.SP_CASHDISPLAY, data);

			Gc.UserInfo.SetSoftCash(Gc.Localization.GetIntFromText("rSmallIC"));
			Gc.PersistData.SaveUserInfo();

			// qty is prefixed with "x" for the reward popup, while rewardQty keeps the bare number
			// for the share text.
			string qty = "x" + Gc.Localization.GetText("rSmallIC");
			rewardQty = Gc.Localization.GetText("rSmallIC");

			PLotteryRewardData rewardData = new PLotteryRewardData();
			rewardData.rewardId = "smallIceCube";
			rewardData.callback = RewardCallback;
			rewardData.shareCall = Share;
			rewardData.rewardQty = qty;

			OpenPopUp(Sc.P_LOTTERY_REWARD, rewardData);

			break;


		default:
			AudioManager.instance.PlaySound(20);
			CategoryData catData = new CategoryData(categoryId);
			GoTo(Sc.CATEGORY, catData);
			break;
		}
	}
}
