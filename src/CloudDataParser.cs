using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Downloads the game data (data/data.xml), parses it into the localization, the words, the cash
/// articles and the power-ups, and hands them to GameCenter. A failed download shows the
/// connection pop-up, whose Retry calls RetryConnection.
/// </summary>
public class CloudDataParser : MonoBehaviour {

	public static CloudDataParser i;

	/// <summary>
	/// The version the game was built as; data with a higher "vr" asks for an update.
	/// </summary>
	public int version = 1;

	/// <summary>
	/// The data address; empty means the file shipped in data/.
	/// </summary>
	public string url;

	/// <summary>
	/// The Words constructor takes the categories in this order.
	/// </summary>
	static readonly string[] CATEGORIES = { "tools", "jobs", "animals", "countries", "fruits", "food" };

	void Awake() {
		i = this;
		if (string.IsNullOrEmpty(url))
			url = "file://" + Application.dataPath + "/data/data.xml";
	}

	void Start() {
		StartCoroutine(Download());
	}

	public void RetryConnection() {
		StartCoroutine(Download());
	}

	IEnumerator Download() {
		WWW www = new WWW(url);
		yield return www;

		if (www.error != null) {
			Debug.Log("Data download failed: " + www.error);
			GameObject.Instantiate(Resources.Load("PopUpErrorConection"));
			yield break;
		}

		// Any error in the data (bad XML, a repeated key, a bad number) is handled as a failed load.
		Localization loc; Words words; CashArticles cash; PowerUpArticles powerUps;
		try {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(www.text);

			// Every element with texts (en, es, pt) or one value for all three is a localization key.
			Dictionary<string, string> en = new Dictionary<string, string>(), es = new Dictionary<string, string>(), pt = new Dictionary<string, string>();
			foreach (XmlElement e in doc.SelectNodes("//*[@en or @value]")) {
				string id = e.GetAttribute("id");
				en.Add(id, Text(e, "en"));
				es.Add(id, Text(e, "es"));
				pt.Add(id, Text(e, "pt"));
			}
			loc = new Localization(es, en, pt);

			List<string>[] w = new List<string>[CATEGORIES.Length];
			for (int k = 0; k < w.Length; k++) {
				w[k] = new List<string>();
				foreach (XmlElement e in doc.SelectNodes("//category[@id='" + CATEGORIES[k] + "']/word"))
					w[k].Add(e.GetAttribute("id"));
			}
			words = new Words(w[0], w[1], w[2], w[3], w[4], w[5]);

			Dictionary<string, CashArticle> c = new Dictionary<string, CashArticle>();
			foreach (XmlElement e in doc.SelectNodes("//cash")) {
				c.Add(e.GetAttribute("id"), new CashArticle(e.GetAttribute("id"), e.GetAttribute("desc"), Number(e, "price"),
					e.GetAttribute("video") == "true", (int) Number(e, "discount"), (int) Number(e, "qty"), e.GetAttribute("title"), 0, 0, 0, e.GetAttribute("logo")));
			}
			cash = new CashArticles(c);

			Dictionary<string, PowerUp> p = new Dictionary<string, PowerUp>();
			foreach (XmlElement e in doc.SelectNodes("//powerup")) {
				p.Add(e.GetAttribute("id"), new PowerUp(e.GetAttribute("id"), e.GetAttribute("desc"), Number(e, "price"),
					(int) Number(e, "discount"), (int) Number(e, "qty"), e.GetAttribute("title")));
			}
			powerUps = new PowerUpArticles(p);
		} catch (System.Exception ex) {
			Debug.Log("Data parse failed: " + ex.Message);
			GameObject.Instantiate(Resources.Load("PopUpErrorConection"));
			yield break;
		}

		GameCenter.i.OnDataParsed(loc, words, cash, powerUps);
	}

	static string Text(XmlElement e, string lang) {
		return e.HasAttribute(lang) ? e.GetAttribute(lang) : e.GetAttribute("value");
	}

	/// <summary>
	/// A missing number is 0; numbers use a dot for decimals whatever the device's culture.
	/// </summary>
	static double Number(XmlElement e, string name) {
		return e.HasAttribute(name) ? double.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : 0;
	}

	/// <summary>
	/// Loads an image address into a texture; the callback gets null when the download fails.
	/// </summary>
	public void LoadProfileImage(string uri, System.Action<Texture2D> callback) {
		StartCoroutine(LoadImage(uri, callback));
	}

	IEnumerator LoadImage(string uri, System.Action<Texture2D> callback) {
		WWW www = new WWW(uri);
		yield return www;
		callback(www.error == null ? www.texture : null);
	}
}
