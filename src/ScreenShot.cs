/*
 * Captures the screen to a PNG in persistent data and copies it to the gallery, as EtceteraPlugin
 * does, under its own file and album name; GetPic and GetPicBytes read that file back.
 */
using UnityEngine;
using System.IO;

public class ScreenShot  {
	private Texture2D gameTexture;
	
	public void TakeScreenShot(System.Action<bool> callback) {
		string path = SDpath();
		bool result = EtceteraAndroid.saveImageToGallery(path, "Desordenados");
		callback(result);
	}

	public string SDpath()
	{
		// Reads the whole screen from the active render target; the texture is kept so GetPic can
		// reuse it instead of allocating.
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenTexture.ReadPixels( new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, false);
		gameTexture = screenTexture;
		byte[] dataToSave = screenTexture.EncodeToPNG();
		string destination = Path.Combine( Application.persistentDataPath,"Desordenados.png");
		File.WriteAllBytes(destination, dataToSave);
		return destination;
	}
	
	public Texture2D GetPic() {
		// File.ReadAllBytes throws if no capture has been saved; an empty file yields null.
		byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/Desordenados.png");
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
		byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/Desordenados.png");
		if (fileData.Length == 0) {
			Debug.Log("Empty Bytes");
			return null;
		}
		return fileData;
	}
}
