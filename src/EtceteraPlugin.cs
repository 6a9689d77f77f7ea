/*
 * Wraps Android plugin calls for screenshots, review prompts and reminder notifications. A
 * screenshot is written as PNG to persistent data and then copied to the gallery, and GetPic and
 * GetPicBytes read that same file back. One notification id is kept: each schedule overwrites it
 * and saves it through ES2, and the constructor loads and cancels it, so the reminder left from
 * the previous run is dropped.
 */
using UnityEngine;
using System.IO;

public class EtceteraPlugin {
	private Texture2D gameTexture;
	
	private string _pathStart = "pp_db.txt?encrypt=true&tag=";
	private string _pathEnd = "&password=YOUR_SAVE_PASSWORD";
	
	private int notificationId;

	public EtceteraPlugin() {
		// Loading must come first, or the cancel would not target the saved id.
		LoadNotificationId();
		CancelNotification();
	}

	public void AskForReview() {
		EtceteraAndroid.askForReviewNow("txtRate" , "txtRateDes",false);
	}

	public void TakeScreenShot(System.Action<bool> callback) {
		string path = SDpath();
		// The second argument is the album name; the plugin's result goes straight to the
		// callback.
		bool result = EtceteraAndroid.saveImageToGallery(path, "MathUp");
		callback(result);
	}
	public string SDpath()
	{
		// Reads the whole screen from the active render target into an RGB24 texture with no
		// mipmaps.
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenTexture.ReadPixels( new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, false);
		// Keeps the texture so GetPic can reuse it.
		gameTexture = screenTexture;
		byte[] dataToSave = screenTexture.EncodeToPNG();
		string destination = Path.Combine( Application.persistentDataPath,"MathUpProfile.png");
		File.WriteAllBytes(destination, dataToSave);
		return destination;
	}

	public Texture2D GetPic() {
		// File.ReadAllBytes throws if no capture has been written yet; an empty file returns null.
		byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/MathUpProfile.png");
		if (fileData.Length == 0) {
			Debug.Log("Empty Bytes");
			return null;
		}
		// In a session with no capture yet, a texture is made; LoadImage sizes it to the image.
		if (gameTexture == null) gameTexture = new Texture2D(2, 2);
		gameTexture.LoadImage(fileData);
		return gameTexture;
	}

	public byte[] GetPicBytes() {
		byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/MathUpProfile.png");
		if (fileData.Length == 0) {
			Debug.Log("Empty Bytes");
			return null;
		}
		Debug.Log(fileData.Length);
		return fileData;
	}

	public void SetWordPushNotification() {
		string title = GameCenter.i.Localization.GetText("txtWordPushTitle");
		string subt = GameCenter.i.Localization.GetText("txtWordPushSubtitle");
		string imgUrl = subt;
		string link = string.Empty;
		// The delay is read as an int from localized text under "npt"; the returned id replaces
		// any earlier one, so CancelNotification reaches only the latest reminder.
		notificationId = EtceteraAndroid.scheduleNotification(GameCenter.i.Localization.GetIntFromText("npt"),title ,subt , imgUrl, link);
		SaveNotificationId();
	}

	public void SetCategoryPushNotification() {
		string title = GameCenter.i.Localization.GetText("txtCategoryPushTitle");
		string subt = GameCenter.i.Localization.GetText("txtCategoryPushSubtitle");
		string imgUrl = subt;
		string link = string.Empty;
		notificationId = EtceteraAndroid.scheduleNotification(GameCenter.i.Localization.GetIntFromText("npt"),title ,subt , imgUrl, link);
		SaveNotificationId();
	}

	public void SetTerryPushNotification() {
		string title = GameCenter.i.Localization.GetText("txtTerryPushTitle");
		string subt = GameCenter.i.Localization.GetText("txtTerryPushSubtitle");
		string imgUrl = subt;
		string link = string.Empty;
		notificationId = EtceteraAndroid.scheduleNotification(GameCenter.i.Localization.GetIntFromText("npt"),title ,subt , imgUrl, link);
		SaveNotificationId();
	}

	public void CancelNotification() {
		EtceteraAndroid.cancelNotification(notificationId);
	}

	public void SaveNotificationId() {
		// Stored under the tag "nid", which LoadNotificationId reads at construction.
		ES2.Save(notificationId, PathBuilder("nid"));
	}

	public void LoadNotificationId() {
		if (ES2.Exists(PathBuilder("nid"))) {
			notificationId = ES2.Load<int>(PathBuilder("nid"));
		}
	}

	/// <summary>
	/// Joins the fixed prefix, the tag and the fixed suffix into the ES2 path used by both save and
	/// load.
	/// </summary>
	private string PathBuilder(string tagName) {
		return _pathStart + tagName + _pathEnd;
	}
}
