/*
 * Shows the player's profile screen: on opening it fills the cash counters, the user photo and
 * name, and localized, shortened labels, and once the screen is ready it tweens six category bars
 * and percent labels from zero up to the player's progress. The share button takes a screenshot,
 * posts it through the Facebook plugin and reports the result in a popup. A
 * missing-post-permission error leads to a login that, on success, restarts the share. Touch is
 * disabled for the share and re-enabled when the screenshot fails or the post callback runs, and
 * the ad banner is hidden while the screen is open and shown again on dispose.
 */
using UnityEngine;
using System.Collections;

public class Profile : ScreenWithTopBar{
	
	/// <summary>
	/// The soft cash counter.
	/// </summary>
	public tk2dTextMesh numSoftCash;
	
	/// <summary>
	/// The hard cash counter.
	/// </summary>
	public tk2dTextMesh numHardCash;
	
	/// <summary>
	/// The BTN back.
	/// </summary>
	public Button btnBack;
	
	/// <summary>
	/// The BTN sharing.
	/// </summary>
	public Button btnShare;
	
	/// <summary>
	/// The txts.
	/// </summary>
	public tk2dTextMesh[] txts;
	
	//Percents
	public tk2dTextMesh toolPc;
	/// <summary>
	/// Each category pairs a label, fed by its Pc update method, with a bar whose width is set by
	/// its Bars update method.
	/// </summary>
	public tk2dSlicedSprite toolBar;
	public tk2dTextMesh animalsPc;
	public tk2dSlicedSprite animalsBar;
	public tk2dTextMesh jobsPc;
	public tk2dSlicedSprite jobsBar;		
	public tk2dTextMesh fruitsPc;
	public tk2dSlicedSprite fruitsBar;
	public tk2dTextMesh foodPc;
	public tk2dSlicedSprite foodBar;
	public tk2dTextMesh countriesPc;
	public tk2dSlicedSprite countriesBar;
	
	public UserDisplay userDisplay;
	
	/// <summary>
	/// The max bar.
	/// </summary>
	private int maxBar = 141;
	
	/// <summary>
	/// Only x is changed by the tween callbacks, so 21.8 stays the fixed height and x is the width,
	/// out of maxBar when the category is complete.
	/// </summary>
	Vector2 barToolVec = new Vector2(0f, 21.8f);
	Vector2 barAnimalsVec = new Vector2(0f, 21.8f);
	Vector2 barFoodVec = new Vector2(0f, 21.8f);
	Vector2 barFruitsVec = new Vector2(0f, 21.8f);
	Vector2 barCountriesVec = new Vector2(0f, 21.8f);
	Vector2 barJobsVec = new Vector2(0f, 21.8f);
	
	/// <summary>
	/// Reused tween argument tables: ht drives a bar width over 1.5 seconds, htPc a percent label.
	/// </summary>
	Hashtable ht = new Hashtable();
	Hashtable htPc = new Hashtable();
	
	protected override void Opening ()
	{
		base.Opening ();
		
		Gc.GAnalyticsPlugin.LogEvent ("[to]:[PROFILE]");
		
		AudioManager.instance.PlaySound(22);
		
		Gc.MonetizationManager.HideBanner();
		
		numHardCash.text = Gc.UserInfo.GetHardCash.ToString();
		numHardCash.Commit();
		
		numSoftCash.text = Gc.UserInfo.GetSoftCash.ToString();
		numSoftCash.Commit();
		
		userDisplay.FillPhotoAndName();
		
		foreach(tk2dTextMesh txt in txts){
			
			// Each label's GameObject name is its localization key, and the localized text is
			// shortened to 12 characters.
			txt.text = NameCutter(Gc.Localization.GetText(txt.name), 12);
			
			txt.Commit();
		}
		
	}

	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		
		RegisterButton(btnShare, Share);
		RegisterButton(btnBack, GoBack);
	}
	
	protected override void OnBack ()
	{
		base.OnBack ();
		// The hardware back key leads to the same destination as the back button.
		GoBack();
	}
	
	private void GoBack(){
		
		GoTo(Sc.CATEGORIES);
	}
	
	/// <summary>
	/// Shares a screenshot of the profile on facebook.
	/// </summary>
	private void Share(){
		
		Gc.GAnalyticsPlugin.LogEvent("[PROFILE]:[Sharing]");
		
		// Touch stays disabled through the screenshot and the post; it is re-enabled in
		// ShareCallback, or at once when the screenshot fails.
		Gc.ButtonsManager.DisableGameTouch();
		
		// ScreenShotCallback receives whether the capture worked.
		Gc.ScreenShot.TakeScreenShot(ScreenShotCallback);
	}
	
	private void ScreenShotCallback(bool result){
		
		// Sharing starts 1.5 seconds later through Invoke by method name, so renaming StartSharing
		// breaks it without a compile error; touch stays disabled during the wait.
		if(result)
			Invoke("StartSharing", 1.5F);
		else
			Gc.ButtonsManager.EnableGameTouch();
	}
	
	private void StartSharing(){
		
		Sc.OpenLoader();
		
		// The bytes come from the screenshot just taken, and ShareCallback receives an error
		// string.
		Gc.FacebookPlugin.PostImageToFacebook(Gc.ScreenShot.GetPicBytes(), ShareCallback);
	}
	
	private void ShareCallback(string error){
		
		Sc.CloseLoader();
		
		Gc.ButtonsManager.EnableGameTouch();
		
		// An empty string means success; any other value, null included, takes the failure branch.
		if(error != string.Empty){
			
			// This error code is handled as missing post permission: the popup is given
			// LoginToFacebook as its action so the user can log in and retry.
			if(error == "cp"){
				Gc.GAnalyticsPlugin.LogEvent("[PROFILE]:[Sharing]:[Failed]:[Cant post without post permissions]");
				
				PopUpGenericData dat = new PopUpGenericData(LoginToFacebook, null);
				
				OpenPopUp(Sc.P_CANTPOST, dat);
				return;
			}
			
			Gc.GAnalyticsPlugin.LogEvent("[PROFILE]:[Sharing]:[Failed]:[" + error + "]");
			
			OpenPopUp(Sc.P_ERROR, true);
			return;
		}
		
		Gc.GAnalyticsPlugin.LogEvent("[PROFILE]:[Sharing]:[Succeed]");
		
		OpenPopUp(Sc.P_POST_SUCCEED, true);
	}
	
	private void LoginToFacebook(){
		
		Sc.OpenLoader();
		
		Gc.GAnalyticsPlugin.LogEvent("[PROFILE]:[LogingToFacebook]");
		
		// With a valid session only post permission is requested; otherwise the both-permissions
		// login runs.
		if(Gc.FacebookPlugin.IsSessionValid())
			Gc.FacebookPlugin.LoginWithPostPermissions(LoginCallback);
		else
			Gc.FacebookPlugin.LoginWithBothPermissions(LoginCallback);
	}
	
	private void LoginCallback(bool result){
		
		Sc.CloseLoader();
		
		Gc.GAnalyticsPlugin.LogEvent("[PROFILE]:[LogingToFacebook]:[" + result + "]");
		
		// A successful login re-runs Share from the start, taking a fresh screenshot.
		if(result) Share();
		else OpenPopUp(Sc.P_ERROR, true);
	}
	
	
	/// <summary>
	/// animates the bars.
	/// </summary>
	protected override void ScreenReady ()
	{
		base.ScreenReady ();
		
		#region herramientas
		
		// Each category starts two tweens: the bar width goes from 0 to won * maxBar / all in
		// integer arithmetic, e.g. 7 won of 20 gives 987 / 20 = 49, and the label goes from 0 to
		// the category's percent.
		ht.Add("from", 0);
		ht.Add("to", (Gc.Words.GetToolsWonCount *  maxBar / Gc.Words.GetAllToolsCount));
		ht.Add("time", 1.5F);
		ht.Add("onupdate", "OnToolsBarsUpdate");
		
		htPc.Add("from", 0);
		htPc.Add("to", Gc.Words.GetToolsPercentFloat());
		htPc.Add("onupdate", "OnToolsPcUpdate");
		
		// ValueTo calls the onupdate method by name on this GameObject, so each string must match
		// a method in the Counter region.
		iTween.ValueTo(gameObject, ht);
		iTween.ValueTo(gameObject, htPc);
		
		#endregion
		
		#region animales
		
		// Cleared because Hashtable.Add throws when a key is already present.
		ht.Clear();
		htPc.Clear();

		ht.Add("from", 0);
		ht.Add("to", (Gc.Words.GetAnimalsWonCount *  maxBar / Gc.Words.GetAllAnimalsCount));
		ht.Add("time", 1.5F);
		ht.Add("onupdate", "OnAnimalsBarsUpdate");
		
		htPc.Add("from", 0);
		htPc.Add("to", Gc.Words.GetAnimalsPercentFloat());
		htPc.Add("onupdate", "OnAnimalsPcUpdate");
		
		iTween.ValueTo(gameObject, ht);
		iTween.ValueTo(gameObject, htPc);
		
		#endregion
		
		#region trabajos
		
		ht.Clear();
		htPc.Clear();
		
		ht.Add("from", 0);
		ht.Add("to", (Gc.Words.GetJobsWonCount *  maxBar / Gc.Words.GetAllJobsCount));
		ht.Add("time", 1.5F);
		ht.Add("onupdate", "OnJobsBarsUpdate");
		
		htPc.Add("from", 0);
		htPc.Add("to", Gc.Words.GetJobsPercentFloat());
		htPc.Add("onupdate", "OnJobsPcUpdate");
		
		iTween.ValueTo(gameObject, ht);
		iTween.ValueTo(gameObject, htPc);
		
		#endregion
		
		#region frutas
		
		ht.Clear();
		htPc.Clear();
		
		ht.Add("from", 0);
		ht.Add("to", (Gc.Words.GetFruitsWonCount *  maxBar / Gc.Words.GetAllFruitsCount));
		ht.Add("time", 1.5F);
		ht.Add("onupdate", "OnFruitsBarsUpdate");
		
		htPc.Add("from", 0);
		htPc.Add("to", Gc.Words.GetFruitsPercentFloat());
		htPc.Add("onupdate", "OnFruitsPcUpdate");
		
		iTween.ValueTo(gameObject, ht);
		iTween.ValueTo(gameObject, htPc);
		
		#endregion
		
		#region Comidas
		
		ht.Clear();
		htPc.Clear();
		
		ht.Add("from", 0);
		ht.Add("to", (Gc.Words.GetFoodWonCount *  maxBar / Gc.Words.GetAllFoodCount));
		ht.Add("time", 1.5F);
		ht.Add("onupdate", "OnFoodBarsUpdate");
		
		htPc.Add("from", 0);
		htPc.Add("to", Gc.Words.GetFoodPercentFloat());
		htPc.Add("onupdate", "OnFoodPcUpdate");
		
		iTween.ValueTo(gameObject, ht);
		iTween.ValueTo(gameObject, htPc);
		
		#endregion
		
		#region Countries
		
		ht.Clear();
		htPc.Clear();
		
		ht.Add("from", 0);
		ht.Add("to", (Gc.Words.GetCountriesWonCount *  maxBar / Gc.Words.GetAllCountriesCount));
		ht.Add("time", 1.5F);
		ht.Add("onupdate", "OnCountriesBarsUpdate");
		
		htPc.Add("from", 0);
		htPc.Add("to", Gc.Words.GetCountriesPercentFloat());
		htPc.Add("onupdate", "OnCountriesPcUpdate");
		
		iTween.ValueTo(gameObject, ht);
		iTween.ValueTo(gameObject, htPc);
		
		#endregion
		
	}
	
	#region Counter
	
	/// <summary>
	/// Bars callbacks change only the width and reassign dimensions so the sliced sprite takes the
	/// new size; Pc callbacks show one decimal, e.g. 42.857 becomes "42.9%", and Commit applies the
	/// text.
	/// </summary>
	private void OnCountriesBarsUpdate(float i){
		
		barCountriesVec.x = i;
		
		countriesBar.dimensions = barCountriesVec;
	}
	
	private void OnCountriesPcUpdate(float i){
		
		countriesPc.text = i.ToString("0.0") + "%";
		
		countriesPc.Commit();
	}
	
	private void OnToolsBarsUpdate(float i){
		
		barToolVec.x = i;
		
		toolBar.dimensions = barToolVec;
	}
	
	private void OnToolsPcUpdate(float i){
		
		toolPc.text = i.ToString("0.0") + "%";
		
		toolPc.Commit();
	}
	
	private void OnFoodBarsUpdate(float i){
		
		barFoodVec.x = i;
		
		foodBar.dimensions = barFoodVec;
	}
	
	private void OnFoodPcUpdate(float i){
		
		foodPc.text = i.ToString("0.0") + "%";
		
		foodPc.Commit();
	}
	
	private void OnFruitsBarsUpdate(float i){
		
		barFruitsVec.x = i;
		
		fruitsBar.dimensions = barFruitsVec;
	}
	
	private void OnFruitsPcUpdate(float i){
		
		fruitsPc.text = i.ToString("0.0") + "%";
		
		fruitsPc.Commit();
	}
	
	private void OnJobsBarsUpdate(float i){
		
		barJobsVec.x = i;
		
		jobsBar.dimensions = barJobsVec;
	}
	
	private void OnJobsPcUpdate(float i){
		
		jobsPc.text = i.ToString("0.0") + "%";
		
		jobsPc.Commit();
	}
	
	private void OnAnimalsBarsUpdate(float i){
		
		barAnimalsVec.x = i;
		
		animalsBar.dimensions = barAnimalsVec;
	}
	
	private void OnAnimalsPcUpdate(float i){
		
		animalsPc.text = i.ToString("0.0") + "%";
		
		animalsPc.Commit();
	}
	
	#endregion
	
	private string NameCutter(string name, int charactersCount){
		// Names of charactersCount characters or more keep only the first charactersCount and get
		// "..." appended; with 12, a 15-character name becomes 12 characters plus "...", and an
		// exactly 12-character name still gains "...".
		if(name.Length >= charactersCount){
			
			return name.Remove(charactersCount, name.Length - charactersCount) + "...";
		}
		
		return name;
	}
	
	/// <summary>
	/// Disposes this instance.
	/// </summary>
	protected override void Dispose ()
	{
		// Restores the banner hidden in Opening before the base teardown.
		Gc.MonetizationManager.ShowBanner();
		
		base.Dispose ();
	}
}
