/*
 * Bundles a post message with an optional image link or raw image bytes and a callback taking a
 * string; each constructor fills at most one image field and leaves the other null.
 */
using UnityEngine;

[System.Serializable]
public class PostData {
	public string message;
	public string imgLink;
	public byte[] image;
	public System.Action<string> postCallback;

	public PostData(string msg, System.Action<string> callback) {
		message = msg;
		postCallback = callback;
	}

	public PostData(string msg, string imageLink, System.Action<string> callback) {
		message = msg;
		imgLink = imageLink;
		postCallback = callback;
	}

	public PostData(string msg, byte[] img, System.Action<string> callback) {
		message = msg;
		image = img;
		postCallback = callback;
	}
}
