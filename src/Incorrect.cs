/*
 * Shows the wrong-answer screen, which offers a retry with the same word and letter order, a paid
 * help post, or a paid resignation. On opening it shows ads, and when soft cash is at or below a
 * localized threshold it offers a friend invite rewarded with at most 50 cubes. Help is charged
 * only after the post succeeds. Resigning asks for confirmation, then clears and saves the pending
 * word and category.
 */
using UnityEngine;
using System.Collections.Generic;

public class Incorrect : ScreenBase {
	
	public Button btnRetry;
	public Button btnHelp;
	public Button btnResign;
	
	private IncorrectData _data;
	protected override void ReadParameters(object parameters) {
		base.ReadParameters(parameters);
		_data = (IncorrectData)parameters;
	}
	
	public tk2dTextMesh costResign;
	public tk2dTextMesh costHelp;
	public tk2dTextMesh numSoftCash;
	
	private void SetSoftCash() {
		numSoftCash.text = Gc.UserInfo.GetSoftCash.ToString();
		numSoftCash.Commit();
	}
	
	protected override void Opening() {
		base.Opening();
		Gc.MonetizationManager.ShowBanner();
		Gc.MonetizationManager.DisplayInterstitial();
		SetSoftCash();
		
		// The threshold is the localized value fcs, so with 3 cubes and a threshold of 5 the popup
		// opens.
		if(Gc.UserInfo.GetSoftCash <= Gc.Localization.GetIntFromText("fcs")) {
			Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[Opening]:[FewCubesPopup]");
			PopUpGenericData p = new PopUpGenericData(InviteFriends, NotInviteFriends);
			OpenPopUp(Sc.P_FEWCUBES, p);
		}
		costResign.text = Gc.PowerUpArticles.Get("rg").PriceSoft.ToString();
		costResign.Commit();
		
		costHelp.text = Gc.PowerUpArticles.Get("hp").PriceSoft.ToString();
		costHelp.Commit();
	}
	
	private void InviteFriends() {
		Sc.OpenLoader();
		Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[Inviting]");
		Gc.FacebookPlugin.InviteRequest(InviteCallback);
	}
	
	private void InviteCallback(int friendsInvited) {
		
		Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[Invited]:[" + friendsInvited + "]");
		
		Sc.CloseLoader();
		// A result of -1 opens the error popup; 0 grants nothing and only refreshes the cash
		// label.
		if(friendsInvited == -1) {
			OpenPopUp(Sc.P_ERROR);
		}
		
		if(friendsInvited > 0) {
			PInvitedFriendsData p = new PInvitedFriendsData();
			p.friendQty = friendsInvited;
			
			// One cube per friend, capped at 50, so 12 friends give 12 and 80 give 50.
			if(friendsInvited < 50) {
				p.iceQty = friendsInvited;
				Gc.UserInfo.SetSoftCash(friendsInvited);
			} else {
				p.iceQty = 50;
				Gc.UserInfo.SetSoftCash(50);
			}
			
			OpenPopUp(Sc.P_INVITED_FRIENDS, p);
		}
		SetSoftCash();
	}
	
	private void NotInviteFriends() {
		
		Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[Inviting]:[Failed]");
	}
	
	protected override void RegisterButtons() {
		base.RegisterButtons();
		RegisterButton(btnRetry, Retry);
		RegisterButton(btnHelp, AskHelp);
		RegisterButton(btnResign, Resign);
	}
	
	
	private void AskHelp() {
		
		if(Gc.PopUpManager.ShowThisPopUp("pfbh")) {
			PopUpGenericData p = new PopUpGenericData(AskHelp);
			p.popupId = "pfbh";
			OpenPopUp(Sc.P_FBHELP, p);
			return;
		}
		
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get("hp").PriceSoft) {
			OpenPopUp(Sc.SHOP);
			return;
		}
		
		string url = string.Empty;
		switch(Gc.UserInfo.Language) {
		case "es":
			url = "http://imagizer.imageshack.us/v2/xq90/841/x1ym.png";
			break;
		case "en":
			url = "http://imagizer.imageshack.us/v2/xq90/834/nzle.png";
			break;
		case "pt":
			url = "http://imagizer.imageshack.us/v2/xq90/837/4vvz.png";
			break;
		}
		
		string scrambledWord = string.Empty;
		// Uses the letter order saved by gameplay, so the post matches what the player saw.
		foreach(char c in _data.gData.charsInSameOrder) {
			scrambledWord += c;
		}
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("user",Gc.UserInfo.FirstName);
		dic.Add("word", scrambledWord);
		dic.Add("catId", Gc.Localization.GetText(_data.gData.categoryId));
		
		Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[PowerUp]:[AskingHelp]");
		
		Gc.FacebookPlugin.ShareMessageWithLinkAndImage(Gc.Localization.GetText("postHelp", dic), url, AskHelpCallback);
	}
	
	private void AskHelpCallback(string error) {
		if(error == string.Empty) {
			Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[PowerUp]:[Asking Help]:[Succeed]");
			
			Gc.UserInfo.ConsumePowerUp("hp");
			SetSoftCash();
		} else {
			Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[PowerUp]:[Asking Help]:[Failed]");
		}
	}
	
	private void Retry() {
		Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[Retry]");
		// Hands the same data back, so gameplay keeps the word and restores the saved letter
		// order.
		GoTo(Sc.GAMEPLAY, _data.gData);
	}
	
	private void Resign() {
		
		if(Gc.PopUpManager.ShowThisPopUp("prs")) {
			PopUpGenericData p = new PopUpGenericData(Resign);
			p.popupId = "prs";
			OpenPopUp(Sc.P_RESIGN_HELP, p);
			return;
		}
		
		// Cash is only checked here; rg is charged after the confirmation popup calls
		// ResignOneForAll.
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get("rg").PriceSoft) {
			OpenPopUp(Sc.SHOP);
			return;
		}
		PopUpGenericData p2 = new PopUpGenericData(ResignOneForAll);
		OpenPopUp(Sc.P_SURERESIGN, p2);
	}
	
	private void ResignOneForAll() {
		Gc.GAnalyticsPlugin.LogEvent("[INCORRECT]:[Resign]");
		// Empties the pending category and word and saves them before charging rg.
		Gc.UserInfo.categoryPending = string.Empty;
		Gc.UserInfo.wordPending = string.Empty;
		
		Gc.PersistData.SaveUserInfo();
		
		Gc.UserInfo.ConsumePowerUp("rg");
		SetSoftCash();
		GoTo(Sc.CATEGORIES);
	}
	
	protected override void Dispose() {
		base.Dispose();
	}
}
