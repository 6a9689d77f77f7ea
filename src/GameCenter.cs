using UnityEngine;

/// <summary>
/// The game's start and hub: every part reads the others through GameCenter.i. The parts are
/// created once CloudDataParser has parsed the game data, in an order that lets each constructor
/// find what it reads, then the first screen opens.
/// </summary>
public class GameCenter : MonoBehaviour
{
	public static GameCenter i;

	public UserInfo UserInfo;
	public PersistData PersistData;
	public Localization Localization;
	public Words Words;
	public PowerUpArticles PowerUpArticles;
	public CashArticles CashArticles;
	public PopUpManager PopUpManager;
	public ButtonsManager ButtonsManager;
	public ScreenManager ScreenManager;
	public TopBar topBar;
	public GAnalyticsPlugin GAnalyticsPlugin;
	public FacebookPlugin FacebookPlugin;
	public AdvertisingManager MonetizationManager;
	public BillingPlugin BillingPlugin;
	public GameData GameData;
	public ScreenShot ScreenShot;
	public AccountsHandler AccountsHandler;
	public GooglePlusPlugin GooglePlayCenter;
	public EtceteraPlugin EtceteraPlugin;

	void Awake()
	{
		i = this;
		// Localization reads the user's language, so the profile exists before any data arrives.
		UserInfo = new UserInfo();
	}

	/// <summary>
	/// Called by CloudDataParser with the parsed data.
	/// </summary>
	public void OnDataParsed(Localization loc, Words words, CashArticles cash, PowerUpArticles powerUps)
	{
		Localization = loc;
		Words = words;
		CashArticles = cash;
		PowerUpArticles = powerUps;
		GameData = new GameData();
		GAnalyticsPlugin = new GAnalyticsPlugin();

		// Built before the saved profile loads, so a player who bought ad removal still gets the
		// networks that later calls reach; each one checks the purchase itself.
		MonetizationManager = new AdvertisingManager();

		PersistData = new PersistData();
		PersistData.LoadData();
		PopUpManager = new PopUpManager();
		ButtonsManager = new ButtonsManager();

		FacebookPlugin = new FacebookPlugin();
		GooglePlayCenter = new GooglePlusPlugin();
		AccountsHandler = new AccountsHandler();
		BillingPlugin = new BillingPlugin();
		ScreenShot = new ScreenShot();
		EtceteraPlugin = new EtceteraPlugin();

		// The top bar is built here and its buttons register with ButtonsManager.
		ScreenManager = new ScreenManager();
		ScreenManager.GoToDestination(ScreenManager.INIT_MENU);
	}
}
