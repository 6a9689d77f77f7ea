using UnityEngine;

/// <summary>
/// Settings popup: sound toggle, language cycling, Facebook login and links to other games.
/// </summary>
public class Settings : ScreenBase {
	
	/// <summary>
	/// The BTN back.
	/// </summary>
	public Button btnBack;
	
	/// <summary>
	/// The BTN sounds.
	/// </summary>
	public Button btnSounds;
	
	/// <summary>
	/// The BTN facebook.
	/// </summary>
	public Button btnFacebook;
	
	/// <summary>
	/// The BTN language.
	/// </summary>
	public Button btnLanguage;
	
	public Button btnHrr, btnCrusher, btnMathUp;
	
	/// <summary>
	/// The flag.
	/// </summary>
	public tk2dBaseSprite flag;
	
	/// <summary>
	/// The sound onoff.
	/// </summary>
	public tk2dBaseSprite soundOnoff;
	
	/// <summary>
	/// The _data.
	/// </summary>
	SettingsData _data;
	
	protected override void ReadParameters (object parameters)
	{
		base.ReadParameters (parameters);
		
		// Null parameters leave _data null, which keeps the language button unlocked.
		if(parameters != null)
			_data = (SettingsData)parameters;
	}
	
	protected override void Opening ()
	{
		base.Opening ();
		
		Gc.GAnalyticsPlugin.LogEvent("[to]:[SETTINGS]");
		
		if(_data != null && _data.lockLangbtn)
			btnLanguage.LockButton();
		
		SetFlag();
		SetSound();
		
		//checking facebook
		btnFacebook.gameObject.SetActive(!Gc.FacebookPlugin.IsSessionValid());
	}
	
	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		
		RegisterButton(btnLanguage, ChangeLanguage);
		RegisterButton(btnSounds, ChangeSound);
		RegisterButton(btnFacebook, ConnectToFacebook);
		RegisterButton(btnMathUp, OpenMathUp);
		RegisterButton(btnCrusher, OpenCrusherBalloons);
		RegisterButton(btnHrr, OpenHorseRiderRush);
		RegisterButton(btnBack, OnBack);
	}
	
	protected override void OnBack ()
	{
		base.OnBack ();
		
		ClosePopUp();
	}
	
	private void OpenMathUp(){
		Gc.GAnalyticsPlugin.LogEvent("[SETTINGS]:[MathUp]");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.TelneLio.MathUp");
	}
	
	private void OpenHorseRiderRush(){
		Gc.GAnalyticsPlugin.LogEvent("[SETTINGS]:[Horse Rider Rush]");
		Application.OpenURL("https://play.google.com/store/apps/details?id=galbetor.horseriderrush");
	}
	
	private void OpenCrusherBalloons(){
		Gc.GAnalyticsPlugin.LogEvent("[SETTINGS]:[Crusher Balloons]");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.GalbeTor.CrusherBalloons");
	}
	
	/// <summary>
	/// Sets the sound.
	/// </summary>
	private void SetSound(){
		
		// Applies the stored setting to the audio player too, not just the sprite.
		if(Gc.UserInfo.HasSounds){
			
			soundOnoff.SetSprite("btnOn");
			AudioManager.instance.ResumeSound();
		}else{
			
			soundOnoff.SetSprite("btnClose");
			
			AudioManager.instance.StopSounds();
		}
	}
	
	/// <summary>
	/// Sets the flag.
	/// </summary>
	private void SetFlag(){
		
		// Any language other than these three leaves the flag sprite unchanged.
		switch(Gc.UserInfo.Language){
			
			case "en":
				flag.SetSprite("flag_En");
				break;
			case "pt":
				flag.SetSprite("flag_Pt");
				break;
			case "es":
				flag.SetSprite("flag_Es");
				break;
		}
		
	}
	
	/// <summary>
	/// Changes the language.
	/// </summary>
	private void ChangeLanguage(){
		
		// Cycles en → es → pt → en; an unknown language is not changed.
		switch(Gc.UserInfo.Language){
					
			case "en":
				Gc.UserInfo.SetLanguage("es");
				break;
			case "es":
				Gc.UserInfo.SetLanguage("pt");
				break;
			case "pt":
				Gc.UserInfo.SetLanguage("en");
				break;	
		}	
		
		SetFlag();
		OnUpdateText();
	}
	
	/// <summary>
	/// Closes the pop up.
	/// </summary>
	protected override void ClosePopUp ()
	{
		// User settings are persisted only when the popup closes, so changes made here are lost if
		// it never closes normally.
		Gc.PersistData.SaveUserInfo();
		
		base.ClosePopUp ();
	}
	
	/// <summary>
	/// Changes the sound.
	/// </summary>
	private void ChangeSound(){
		
		Gc.UserInfo.HasSounds = !Gc.UserInfo.HasSounds;
		
		SetSound();
	}
	
	/// <summary>
	/// Connects to Facebook.
	/// </summary>
	private void ConnectToFacebook(){
		
		Sc.OpenLoader();
		
		Gc.FacebookPlugin.LoginWithReadPermission(FbLoginCall);
	}
	
	/// <summary>
	/// Fbs the login call.
	/// </summary>
	/// <param name='result'>
	/// Result.
	/// </param>
	private void FbLoginCall(bool result){
		
		Sc.CloseLoader();
		
		if(result == false){
			
			OpenPopUp(Sc.P_ERROR, true);
			return;
		}
		
		btnFacebook.gameObject.SetActive(false);
	}
	
}

public class SettingsData{
	
	public bool lockLangbtn = false;
}
