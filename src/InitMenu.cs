/*
 * Runs the main menu: it plays the intro and starts Facebook initialization behind a loader. When
 * initialization completes, it checks for a language choice and then for a required update. If the
 * player is already logged in with a stored Facebook id, login runs again automatically.
 */
using UnityEngine;

public class InitMenu : ScreenBase {
	
	public Button btnPlay;
	public Button btnFacebook;
	
	protected override void RegisterButtons() {
		base.RegisterButtons();
		RegisterButton(btnPlay, Play);
		RegisterButton(btnFacebook, LogToFacebook);
	}
	
	protected override void Opening() {
		base.Opening();
		AudioManager.instance.PlaySound(AudioManager.INTRO);
		Gc.topBar.HideButtons();
		Gc.GAnalyticsPlugin.LogEvent("[to]:[MENU]");
		Sc.OpenLoader();
		
		Gc.FacebookPlugin.Init(OnInitComplete);
		Gc.MonetizationManager.RequestBanner();
		
	}
	
	private void OnInitComplete(bool result) {
		CheckPopUps();
		Sc.CloseLoader();
		
		// Both conditions must hold before the Facebook button is hidden and login is repeated.
		if(FB.IsLoggedIn && Gc.UserInfo.FacebookId != null) {
			btnFacebook.gameObject.SetActive(false);
			LogToFacebook();
		}
	}
	
	private void CheckPopUps() {
		OnUpdateText();
		if(Gc.PopUpManager.ShowThisPopUp("cl")) {
			PChooseLangData p = new PChooseLangData();
			// Passing CheckPopUps as the callback re-runs the checks after a language is chosen,
			// so the version check still happens.
			p.call = CheckPopUps;
			
			OpenPopUp(Sc.P_CHOOSE_LANG, p);
			return;
		}
		
		// The update popup opens when the cloud version number is below the localized value vr,
		// e.g. 3 below 4.
		if(CloudDataParser.i.version < Gc.Localization.GetIntFromText("vr")) {
			PopUpGenericData p = new PopUpGenericData(VersionUpdate);
			p.forceNotClose = true;
			OpenPopUp(Sc.P_VERSION, p);
			return;
		}
	}
	
	private void VersionUpdate() {
		Application.OpenURL(Gc.GameData.GetGameLink);
		Gc.GAnalyticsPlugin.LogEvent("[to]:[UpdateGame]");
	}
	
	protected override void ScreenReady() {
		base.ScreenReady();
		
	}
	
	protected override void OnUpdateText() {
		base.OnUpdateText();
		
		Gc.topBar.SetTitle("txtTidyUp");
	}
	
	private void Play() {
		GoCategories();
	}
	
	private void GoCategories() {
		Gc.GAnalyticsPlugin.LogEvent("[MENU]:[Play]");
		GoTo(Sc.CATEGORIES);
	}
	
	private void LogToFacebook() {
		Sc.OpenLoader();
		Gc.GAnalyticsPlugin.LogEvent("[MENU]:[LoggingToFacebook]");
		Gc.FacebookPlugin.LoginWithReadPermission(FbLoginCall);
	}
	
	private void FbLoginCall(bool result) {
		Sc.CloseLoader();
		Gc.GAnalyticsPlugin.LogEvent("[MENU]:[LoggingToFacebook]:[" + result + "]");
	}
}
