/*
 * Saves and loads the player's UserInfo fields in an encrypted Easy Save 2 file, with one tag per
 * field. Every path is the file name plus a query carrying the encryption flag, the tag and a
 * password, and PathBuilder assembles it. SaveUserInfo writes each field but skips the five
 * identity strings when they are null. LoadData reads back each tag that exists and leaves the
 * fields of missing tags unchanged.
 */
using UnityEngine;

public class PersistData
{
	/// <summary>
	/// Captured when the object is created, so GameCenter.i and its UserInfo must already exist
	/// then. Every later save and load acts on that same instance.
	/// </summary>
	UserInfo _userInfo = GameCenter.i.UserInfo;

	string _pathStart = "u_db.txt?encrypt=true&tag=";
	string _pathEnd = "&password=YOUR_SAVE_PASSWORD";

	public PersistData()
	{
	}

	public void SaveUserInfo()
	{
		ES2.Save(_userInfo.GetSoftCash, PathBuilder("!"));
		ES2.Save(_userInfo.GetHardCash, PathBuilder("@"));
		ES2.Save(_userInfo.Level, PathBuilder("#"));
		ES2.Save(_userInfo.HasTutorialDone, PathBuilder("$"));

		if (_userInfo.FacebookId != null) ES2.Save(_userInfo.FacebookId, PathBuilder("%"));
		if (_userInfo.FirstName != null) ES2.Save(_userInfo.FirstName, PathBuilder("^"));
		if (_userInfo.LastName != null) ES2.Save(_userInfo.LastName, PathBuilder("l^"));
		if (_userInfo.ShowableName != null) ES2.Save(_userInfo.ShowableName, PathBuilder("s^"));
		if (_userInfo.GooglePlayId != null) ES2.Save(_userInfo.GooglePlayId, PathBuilder("]"));

		ES2.Save(_userInfo.Language, PathBuilder("*"));

		ES2.Save(_userInfo.GetPowerUps, PathBuilder("("));

		ES2.Save(_userInfo.HasAdsPurchase, PathBuilder("-"));

		ES2.Save(_userInfo.HasMusic, PathBuilder("!@"));
		ES2.Save(_userInfo.HasSounds, PathBuilder("!#"));

		ES2.Save(_userInfo.CanPostOnFacebook, PathBuilder("!!$"));

		ES2.Save(_userInfo.TimesToGold, PathBuilder("ttg"));

		ES2.Save(_userInfo.initialSoft, PathBuilder("is"));

		ES2.Save(_userInfo.wordPending, PathBuilder("wp"));

		ES2.Save(_userInfo.categoryPending, PathBuilder("cp"));

		ES2.Save(_userInfo.neverShowRateApp, PathBuilder("nsr"));
	}

	public void LoadData()
	{
		// If the file does not exist, soft cash is set to 0, and the tag checks below then find
		// nothing.
		if (!ES2.Exists("u_db.txt"))
		{
			_userInfo.SetSoftCash(0);
		}

		// Each block copies a value only when its tag exists, so any field whose tag is absent
		// keeps the value UserInfo already holds.
		if (ES2.Exists(PathBuilder("nsr")))
		{
			_userInfo.neverShowRateApp = ES2.Load<bool>(PathBuilder("nsr"));
		}
		if (ES2.Exists(PathBuilder("wp")))
		{
			_userInfo.wordPending = ES2.Load<string>(PathBuilder("wp"));
		}

		if (ES2.Exists(PathBuilder("cp")))
		{
			_userInfo.categoryPending = ES2.Load<string>(PathBuilder("cp"));
		}

		if (ES2.Exists(PathBuilder("is")))
		{
			_userInfo.initialSoft = ES2.Load<bool>(PathBuilder("is"));
		}
		if (ES2.Exists(PathBuilder("!")))
		{
			_userInfo.SetSoftCash(ES2.Load<int>(PathBuilder("!")));
		}

		if (ES2.Exists(PathBuilder("@")))
		{
			_userInfo.SetHardCash(ES2.Load<int>(PathBuilder("@")));
		}

		if (ES2.Exists(PathBuilder("#")))
		{
			_userInfo.SetLevel(ES2.Load<int>(PathBuilder("#")));
		}

		if (ES2.Exists(PathBuilder("$")))
		{
			_userInfo.SetTutorial(ES2.Load<bool>(PathBuilder("$")));
		}

		if (ES2.Exists(PathBuilder("%")))
		{
			_userInfo.SetFacebookId(ES2.Load<string>(PathBuilder("%")));
		}
		if (ES2.Exists(PathBuilder("s^")))
		{
			_userInfo.SetName(ES2.Load<string>(PathBuilder("s^")));
		}
		if (ES2.Exists(PathBuilder("^")))
		{
			// The first and last name are loaded as a pair; a last name never saved loads as null,
			// which leaves it unset.
			_userInfo.SetFirstAndLastName(ES2.Load<string>(PathBuilder("^")), ES2.Exists(PathBuilder("l^")) ? ES2.Load<string>(PathBuilder("l^")) : null);
		}
		if (ES2.Exists(PathBuilder("]")))
		{
			_userInfo.SetGooglePlayId(ES2.Load<string>(PathBuilder("]")));
		}

		if (ES2.Exists(PathBuilder("*")))
		{
			_userInfo.SetLanguage(ES2.Load<string>(PathBuilder("*")));
		}

		if (ES2.Exists(PathBuilder("(")))
		{
			_userInfo.SetPowerUps(ES2.LoadDictionary<string, int>(PathBuilder("(")));
		}

		// AdvertisingManager reads HasAdsPurchase in its constructor, so this load must run before
		// the manager is built for a buyer to get no ads.
		if (ES2.Exists(PathBuilder("-")))
		{
			_userInfo.SetAdsPurchase(ES2.Load<bool>(PathBuilder("-")));
		}

		if (ES2.Exists(PathBuilder("!@")))
		{
			_userInfo.HasMusic = ES2.Load<bool>(PathBuilder("!@"));
		}

		if (ES2.Exists(PathBuilder("!#")))
		{
			_userInfo.HasSounds = ES2.Load<bool>(PathBuilder("!#"));
		}

		if (ES2.Exists(PathBuilder("!!$")))
		{
			_userInfo.CanPostOnFacebook = ES2.Load<bool>(PathBuilder("!!$"));
		}

		if (ES2.Exists(PathBuilder("ttg")))
		{
			_userInfo.TimesToGold = ES2.Load<int>(PathBuilder("ttg"));
		}
	}

	/// <summary>
	/// Joins the fixed prefix, the tag and the fixed suffix. Two fields given the same tag would
	/// write to the same entry.
	/// </summary>
	string PathBuilder(string tagName)
	{
		return _pathStart + tagName + _pathEnd;
	}
}
