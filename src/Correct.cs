/*
 * Runs the screen shown after a word is solved. Opening clears the pending category and word,
 * records the word, advances TimesToGold and prepares a bar tween in ht. ScreenReady locks touch
 * and plays a cube clip whose end calls AnimateBar, which adds the soft-cash reward and starts the
 * tween. OnBarComplete may then award a hard-cash cube before walking the popup chain in
 * CheckPopUp. Popup actions call CheckPopUp again, so the chain advances by one popup per close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Correct screen of game.
/// </summary>
public class Correct : ScreenBase
{
	public tk2dTextMesh word;
	
	public Button btnShare, btnInviteFriends, btnContinue, btnLottery, btnProfile;
	
	private CorrectData _data;

	public GameObject loteryIcon;

	//Animation
	//Cubes animation
	public GameObject allCubes;
	public GameObject[] cubes;
	public GameObject cubeGold;

	//Bar animation
	public tk2dSlicedSprite yellowBar;

	/// <summary>
	/// Reused by every tween update: only x changes, and the height stays at 17.
	/// </summary>
	Vector2 barVec = new Vector2(0,17);
	/// <summary>
	/// iTween arguments: from and to widths set in Opening, plus the duration and the callback
	/// method names.
	/// </summary>
	Hashtable ht = new Hashtable();

	/// <summary>
	/// Bar widths after the first to fifth word of a gold-cube cycle.
	/// </summary>
	public float word1, word2, word3, word4, word5;

	public UserDisplay userDisplay;
	public AnimationsCallbacks animCallback;
	public tk2dTextMesh numTimer;

	/// <summary>
	/// Keep the category-completed and few-cubes popups to one showing per screen, since CheckPopUp
	/// runs again after each popup.
	/// </summary>
	bool categoryShowed;
	bool fewCubesShowed;

	/// <summary>
	/// Reads the parameters.
	/// </summary>
	/// <param name="parameters">Parameters.</param>
	protected override void ReadParameters(object parameters)
	{
		base.ReadParameters(parameters);
		
		_data = (CorrectData)parameters;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Opening()
	{
		base.Opening();
		Gc.MonetizationManager.ShowBanner();

		Gc.MonetizationManager.DisplayInterstitial();

		// Clearing these stops the Categories screen from offering to resume the word just solved.
		Gc.UserInfo.categoryPending = string.Empty;
		Gc.UserInfo.wordPending = string.Empty;
		Gc.PersistData.SaveUserInfo();

		numTimer.text = _data.time;
		numTimer.Commit();

		userDisplay.FillPhoto();

		word.text = _data.wordTarget;
		word.Commit();

		Gc.Words.WordCompleted(_data.wordCategory, _data.wordTarget);

		//Review the Ice cube gold time
		Gc.UserInfo.TimesToGold++;

		if(Gc.UserInfo.GetHardCash > 0)
		{
			loteryIcon.animation.Play();
		}

		// Stays zero-sized if TimesToGold is outside 1..5, and then ht gets no from or to values.
		Vector2 v = new Vector2();

		//Define the size of the yellow bar
		switch(Gc.UserInfo.TimesToGold)
		{
		case 1:
			ht.Add("from", 0f);
			ht.Add("to", word1);
			v = new Vector2(0, 17);
			break;
		// The bar starts at the previous width and grows to the next: on the second word it shows
		// word1 and tweens to word2 over 0.5 s.
		case 2:
			ht.Add("from", word1);
			ht.Add("to", word2);
			v = new Vector2(word1, 17);
			break;
		case 3:
			ht.Add("from", word2);
			ht.Add("to", word3);
			v = new Vector2(word2, 17);
			break;
		case 4:
			ht.Add("from", word3);
			ht.Add("to", word4);
			v = new Vector2(word3, 17);
			break;
		case 5:
			ht.Add("from", word4);
			ht.Add("to", word5);
			v = new Vector2(word4, 17);
			break;
		}

		yellowBar.dimensions = v;

		//Set the data animations
		ht.Add("time", 0.5f);
		// iTween invokes these methods by name on this object, passing each interpolated width to
		// OnBarUpdate.
		ht.Add("onupdate", "OnBarUpdate");
		ht.Add("oncomplete", "OnBarComplete");
	}

	protected override void OnBack()
	{
		base.OnBack();
		// Leaving is blocked while touch is disabled, which lasts from ScreenReady until the bar
		// animation finishes.
		if(Gc.ButtonsManager.CanTouch)
		{
			GoTo(Sc.CATEGORIES);
		}
	}

	void CheckPopUp()
	{

		if(Gc.PopUpManager.ShowThisPopUp("ic"))
		{
			PopUpGenericData data = new PopUpGenericData(CheckPopUp);
			data.popupId = "ic";
			OpenPopUp(Sc.P_ICECUBE_HELP, data);
		}
		else if(Gc.UserInfo.TimesToGold == 3 && Gc.PopUpManager.ShowThisPopUp("icg"))
		{
			PopUpGenericData data = new PopUpGenericData(CheckPopUp);
			data.popupId = "icg";
			OpenPopUp(Sc.P_GOLDICE_HELP, data);
		}
		else if(Gc.UserInfo.TimesToGold == 4 && Gc.PopUpManager.ShowThisPopUp("in"))
		{
			PopUpGenericData data = new PopUpGenericData(CheckPopUp);
			data.popupId = "in";
			OpenPopUp(Sc.P_INVITE, data);
		}
		else if(Gc.PopUpManager.shareTime >= GameCenter.i.Localization.GetIntFromText("sht"))
		{
			Gc.PopUpManager.shareTime = 0;
			PopUpGenericData data = new PopUpGenericData(ShareGame, NoShareGame);
			OpenPopUp(Sc.P_SHARE, data);
		}
		else
		{
			// Every pass that reaches here adds one, re-entries included; once the count reaches
			// the localized "sht" value, the next pass opens the share prompt and resets it.
			Gc.PopUpManager.shareTime++;

			if(!categoryShowed && Gc.Words.IsCategoryCompleted(_data.wordCategory))
			{
				Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[CategoryCompleted]");
				categoryShowed = true;
				PCatWonData catWonData = new PCatWonData();
				catWonData.catId = _data.wordCategory;
				catWonData.callback = CheckPopUp;
				OpenPopUp(Sc.P_CATEGORYWON, catWonData);
				return;
			}

			// fewCubesShowed asks the few-cubes question once per screen, as categoryShowed does.
			if(!fewCubesShowed && Gc.UserInfo.GetSoftCash <= Gc.Localization.GetIntFromText("fcs"))
			{
				Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Opening]:[FewCubesPopup]");
				fewCubesShowed = true;
				PopUpGenericData data = new PopUpGenericData(InviteFriends, NotInviteFriends);
				OpenPopUp(Sc.P_FEWCUBES, data);
			}
			else if(Gc.Words.IsGameCompleted())
			{
				Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Game Completed]");
				PopUpGenericData popUpData = new PopUpGenericData(ResetGame);
				OpenPopUp(Sc.P_ALLUNLOCK, popUpData);
			}
		}
	}

	void ShareGame()
	{
		// The chain continues before the share starts, and ShareInvitationCall closes the loader.
		CheckPopUp();
		Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Sharing]:[Game]:[Yes]");
		Sc.OpenLoader();
		Gc.FacebookPlugin.ShareMessageWithLinkAndImage(
			Gc.Localization.GetText("txtShareInvitation"),
			Gc.GameData.GetGameIconLink,
			ShareInvitationCall
			);
	}

	void NoShareGame()
	{
		CheckPopUp();
		Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Sharing]:[Game]:[No]");
	}

	void ShareInvitationCall(string error)
	{
		Sc.CloseLoader();
		if(error == string.Empty)
		{
			Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Sharing]:[Succeed]");
		}
		else
		{
			Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Sharing]:[Failed]");
			OpenPopUp(Sc.P_ERROR);
		}
	}

	void InviteFriends()
	{
		Sc.OpenLoader();
		Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Inviting]:[Yes]");
		Gc.FacebookPlugin.InviteRequest(InviteCallback);
	}

	void InviteCallback(int friendsInvited)
	{
		Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Invited]:["+friendsInvited+"]");
		Sc.CloseLoader();

		// -1 marks a failed request; 0 invites grant nothing.
		if(friendsInvited == -1)
		{
			OpenPopUp(Sc.P_ERROR);
		}

		if(friendsInvited > 0)
		{
			PInvitedFriendsData invitedData = new PInvitedFriendsData();
			invitedData.friendQty = friendsInvited;
			// One soft cube per invited friend, capped at 50: 12 friends give 12, 80 give 50.
			if(friendsInvited < 50)
			{
				invitedData.iceQty = friendsInvited;
				SelfCashDisplayData data = new SelfCashDisplayData();
				data.actualSoftCash = Gc.UserInfo.GetSoftCash;
				data.cashToAdd = friendsInvited;
				data.isSoftCash = true;
				Sc.CreateSelfPopUp(Sc.SP_CASHDISPLAY, data);
				
				Gc.UserInfo.SetSoftCash(friendsInvited);
			}
			else
			{
				invitedData.iceQty = 50;
				SelfCashDisplayData data = new SelfCashDisplayData();
				data.actualSoftCash = Gc.UserInfo.GetSoftCash;
				data.cashToAdd = 50;
				data.isSoftCash = true;
				Sc.CreateSelfPopUp(Sc.SP_CASHDISPLAY, data);
				
				Gc.UserInfo.SetSoftCash(50);
			}
			OpenPopUp(Sc.P_INVITED_FRIENDS, invitedData);
		}
		// Runs after every outcome, so the chain continues whether or not the invite succeeded.
		CheckPopUp();
	}

	void NotInviteFriends()
	{
		Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Inviting]:[No]");
		CheckPopUp();
	}

	void ResetGame()
	{
		Gc.Words.ResetGame();
	}
	
	/// <summary>
	/// Register any buttons in the screen that need action.
	/// </summary>
	protected override void RegisterButtons()
	{
		base.RegisterButtons();
		RegisterButton(btnContinue, Continue);
		RegisterButton(btnShare, Share);
		RegisterButton(btnLottery, Lottery);
		RegisterButton(btnProfile, GoProfile);
		RegisterButton(btnInviteFriends, InviteFriends);
	}

	void GoProfile()
	{	
		GoTo(Sc.PROFILE);
	}

	/// <summary>
	/// Screens the ready.
	/// </summary>
	protected override void ScreenReady()
	{
		base.ScreenReady();

		//Disable the buttons touch
		Gc.ButtonsManager.DisableGameTouch();

		//Animation set
		animCallback.SetEndCallback(AnimateBar);

		// Values 1..5 pick the matching cube clip, and any other value falls back to the one-cube
		// clip.
		switch(_data.cubesRewards)
		{
		case 1:
			allCubes.animation.Play("CubeSmall1");
			break;
		case 2:
			allCubes.animation.Play("CubeSmall2");
			break;
		case 3:
			allCubes.animation.Play("CubeSmall3");
			break;
		case 4:
			allCubes.animation.Play("CubeSmall4");
			break;
		case 5:
			allCubes.animation.Play("CubeSmall5");
			break;
		default:
			allCubes.animation.Play("CubeSmall1");
			break;
		}
	}

	void AnimateBar()
	{
		SelfCashDisplayData data = new SelfCashDisplayData();
		data.actualSoftCash = Gc.UserInfo.GetSoftCash;
		data.cashToAdd = _data.cubesRewards;
		data.isSoftCash = true;
		Sc.CreateSelfPopUp(Sc.SP_CASHDISPLAY, data);
		
		Gc.UserInfo.SetSoftCash(_data.cubesRewards);

		// Starts the tween that was prepared in Opening; its completion leads to OnBarComplete.
		iTween.ValueTo(this.gameObject, ht);
	}

	void OnBarUpdate(float i)
	{
		barVec.x = i;
		yellowBar.dimensions = barVec;
	}

	void OnBarComplete()
	{
		// At step 5 one hard-cash cube is awarded, the cycle restarts at 0 and showRateApp is set
		// for the Categories screen.
		if(Gc.UserInfo.TimesToGold >= 5)
		{
			AudioManager.instance.PlaySound(AudioManager.GOLD_CUBE);
			Gc.UserInfo.showRateApp = true;

			SelfCashDisplayData data = new SelfCashDisplayData();
			data.actualSoftCash = Gc.UserInfo.GetHardCash;
			data.cashToAdd = 1;
			data.isSoftCash = false;
			Sc.CreateSelfPopUp(Sc.SP_CASHDISPLAY, data);
			
			Gc.UserInfo.SetHardCash(1);

			//Restart the rewarding counter;
			Gc.UserInfo.TimesToGold =  0;

			cubeGold.SetActive(true);
			cubeGold.animation.Play();

			// While this help popup is showing, the method returns before re-enabling touch or
			// calling CheckPopUp; the popup's actions resume the chain or open the lottery.
			if(Gc.PopUpManager.ShowThisPopUp("icgw"))
			{
				PopUpGenericData popUpData = new PopUpGenericData(CheckPopUp, Lottery, true);
				popUpData.popupId = "icgw";
				OpenPopUp(Sc.P_GOLDICEWON, popUpData);
				return;
			}
			else
				Gc.ButtonsManager.EnableGameTouch();
		}
		else
		{
			Gc.ButtonsManager.EnableGameTouch();
		}

		CheckPopUp();
	}

	protected override void Dispose()
	{
		// Saves user state changed on this screen, such as TimesToGold, when the screen is torn
		// down.
		Gc.PersistData.SaveUserInfo();
		base.Dispose();
	}

	private void Share()
	{
		Dictionary<string, string> replace = new Dictionary<string, string>();
		replace.Add("user", Gc.UserInfo.FirstName);
		replace.Add("word", _data.wordTarget);

		Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Sharing]:[Word]");
		Gc.FacebookPlugin.ShareMessageWithLinkAndImage(
				Gc.Localization.GetText("postWord", replace),
				"http://imagizer.imageshack.us/v2/xq90/843/ur0z.png",
				ShareCallback
				);
	}

	private void ShareCallback(string error)
	{
		if(error == string.Empty)
		{
			Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Sharing]:[Word]:[Succeed]");
			OpenPopUp(Sc.P_POST_SUCCEED);
		}
		else
		{
			Gc.GAnalyticsPlugin.LogEvent("[CORRECT]:[Sharing]:[Word]:[Failed]");
			OpenPopUp(Sc.P_ERROR);
		}
	}

	/// <summary>
	/// Continue action.
	/// </summary>
	void Continue()
	{
		GoTo(Sc.CATEGORIES);
	}
	
	/// <summary>
	/// Lottery action.
	/// </summary>
	void Lottery()
	{
		if(Gc.UserInfo.GetHardCash <= 0)//Actually No Gold Ice Cube
		{
			// Without hard cash, the popup's first action runs OnBack, which returns to Categories
			// only when touch is enabled.
			PopUpGenericData data = new PopUpGenericData(OnBack, Shop, true);
			OpenPopUp(Sc.P_NOGOLDCUBES, data);
		}
		else
		{
			GoTo(Sc.LOTTERY);
		}
	}

	void Shop()
	{
		OpenPopUp(Sc.SHOP);
	}
}
