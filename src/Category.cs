/// <summary>
/// Category screen.
/// Handle the data of the category selected
/// </summary>
public class Category : ScreenWithTopBar
{
	/// <summary>
	/// Buttons
	/// Btn start and retry shot buttons
	/// </summary>
	public Button btnStart, btnRetryShot;

	/// <summary>
	/// The category title.
	/// </summary>
	public tk2dTextMesh txtCategory;
	public tk2dBaseSprite penguinSprite;

	public tk2dTextMesh costRetryShot, numPercent;
	
	private CategoryData _data;

	/// <summary>
	/// Reads the parameters.
	/// </summary>
	/// <param name="parameters">Parameters.</param>
	protected override void ReadParameters(object parameters)
	{
		base.ReadParameters(parameters);

		//Get the data sent from previous screen.
		_data = (CategoryData)parameters;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Opening()
	{
		base.Opening();
		Gc.GAnalyticsPlugin.LogEvent("[to]:[CATEGORY]");
		// Stored and saved at once so that leaving the app here reopens this category from the
		// Categories screen.
		Gc.UserInfo.categoryPending = _data.categoryId;
		Gc.PersistData.SaveUserInfo();

		//Get cost of retry shot on the current shop
		costRetryShot.text = Gc.PowerUpArticles.Get("rs").PriceSoft.ToString();
		costRetryShot.Commit();
		numPercent.text = Gc.Words.GetCategoryPercent(_data.categoryId) + " " + Gc.Localization.GetText("txtCompleted");
		numPercent.Commit();

		//Fill the card with title and sprite data
		txtCategory.text = Gc.Localization.GetText(_data.categoryId);
		// Titles longer than 18 characters are drawn at 80% scale so they fit the card.
		if(txtCategory.text.Length > 18)
		{
			txtCategory.scale = new UnityEngine.Vector3(0.8f, 0.8f, 1f);
		}
		txtCategory.Commit();
		penguinSprite.SetSprite(_data.categoryId);

		// Counts category openings; once likeTimes reaches the localized "liket" threshold the
		// like popup shows on every later opening, since the counter is not reset here.
		if(Gc.PopUpManager.likeTimes >= Gc.Localization.GetIntFromText("liket"))
		{
			PopUpGenericData data = new PopUpGenericData(YesLike, NoLike);
			OpenPopUp(Sc.P_LIKE, data);
		}
		else
		{
			Gc.PopUpManager.likeTimes++;
		}
	}

	/// <summary>
	/// Yes Like button action.
	/// </summary>
	void YesLike()
	{
		Gc.GAnalyticsPlugin.LogEvent("[CATEGORY]:[Like]:[Yes]");
		UnityEngine.Application.OpenURL("https://www.facebook.com/ExampleGamePage");
	}
	
	/// <summary>
	/// No Like button action.
	/// </summary>
	void NoLike(){
		Gc.GAnalyticsPlugin.LogEvent("[CATEGORY]:[Like]:[No]");
	}
	
	/// <summary>
	/// Register any buttons in the screen that need action.
	/// </summary>
	protected override void RegisterButtons()
	{
		base.RegisterButtons();
		RegisterButton(btnRetryShot, RetryGame);
		RegisterButton(btnStart, StartGame);
	}
	
	/// <summary>
	/// Starts the game.
	/// </summary>
	void StartGame()
	{
		if(Gc.PopUpManager.ShowThisPopUp("puh"))
		{
			// The help popup calls StartGame again when closed; ShowThisPopUp decides whether it
			// shows once more.
			PopUpGenericData data = new PopUpGenericData(StartGame);
			data.popupId = "puh";
			OpenPopUp(Sc.P_PU_HELP, data);
		}
		else
		{
			GameplayData data = new GameplayData();
			data.categoryId = _data.categoryId;
			GoTo(Sc.GAMEPLAY, data);
		}
	}

	/// <summary>
	/// Cancel the category retry the shot.
	/// </summary>
	void RetryGame()
	{
		// A reroll costs the soft price of the "rs" power-up; too few cubes opens the shop
		// instead.
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get("rs").PriceSoft)
		{
			OpenPopUp(Sc.SHOP);
		}
		else
		{
			// Pending is cleared before going back so the Categories screen does not offer to
			// resume the discarded category.
			Gc.UserInfo.categoryPending = string.Empty;
			Gc.PersistData.SaveUserInfo();
			
			//Consume the power up
			Gc.UserInfo.ConsumePowerUp("rs");
			
			//Go back to the Categories screen
			GoTo(Sc.CATEGORIES);
		}
	}
}
