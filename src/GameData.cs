/// <summary>
/// Fixed game settings: the store link, the icon shared in posts and the billing public key.
/// </summary>
public class GameData {

	public string GetGameLink {
		get { return "https://play.google.com/store/apps/details?id=YOUR_GAME_PACKAGE"; }
	}

	public string GetGameIconLink {
		get { return "http://example.com/YOUR_GAME_ICON.png"; }
	}

	public string GetBillingKey {
		get { return "YOUR_BILLING_PUBLIC_KEY"; }
	}
}
