/*
 * Holds the player's serializable profile: currency, level, power-up counts, linked Facebook and
 * Google Play ids, settings and a cached picture. Most setters only assign. SetSoftCash,
 * SetPowerUp, SetLanguage and the HasMusic setter carry rules, and ConsumePowerUp and UserPicture
 * call out through GameCenter.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UserInfo {

	private string _firstName;
	private string _lastName;
	
	private string _showableName;
	private int _softCash;
	private int _hardCash;
	private int _level = 1;
	private bool _hasTutorialDone;

	private Dictionary<string, int> _powerUps = new Dictionary<string, int>();

	private string _lang = "en";
	private bool _hasMusic = true;
	private bool _hasSounds = true;

	private bool _hasAdsPurchase;
	private string _facebookId;
	private string _googlePlayId;

	private Texture2D _userPicture;
	
	public bool initialSoft = false;
	public bool showRateApp;
	public bool neverShowRateApp;
	private int _timeToGold = 0;
	private bool _canPostOnFb = true;

	public string categoryPending = string.Empty;
	public string wordPending = string.Empty;

	private GameCenter Gc = GameCenter.i;
	
	public int TimesToGold {
		get {
			return _timeToGold;
		}
		set {
			_timeToGold = value;
		}
	}

	public int GetSoftCash {
		get { return _softCash; }
	}

	public int GetHardCash {
		get { return _hardCash; }
	}

	public int Level {
		get {return _level;}
	}

	public bool HasTutorialDone {
		get {return _hasTutorialDone;}
	}

	public bool CanPostOnFacebook {
		get {return _canPostOnFb;}
		set {_canPostOnFb = value;}
	}
	
	public string FacebookId {
		get {return _facebookId;}
	}
	
	public string FirstName {
		get {return _firstName;}
	}

	public string LastName {
		get {return _lastName;}
	}

	public string ShowableName {
		get {return _showableName;}
	}

	public string GooglePlayId {
		get {return _googlePlayId;}
	}

	public string Language {
		get {return _lang;}
	}

	public Dictionary<string,int> GetPowerUps {
		get{ return _powerUps;}
	}

	public int GetPowerUpQty(string id) {
		if (!_powerUps.ContainsKey(id)) {
			// An unknown id throws a UnityException instead of returning zero.
			throw new UnityException("The power up with id [" + id + "] doesnt exist");
		}

		return _powerUps[id];
	}

	public Texture2D GetUserPicture {
		get {
			return _userPicture; 
		}
	}
	
	/// <summary>
	/// A cached picture is returned at once; otherwise having neither id throws, and a Facebook id
	/// is used when present.
	/// </summary>
	public void UserPicture(System.Action<Texture2D> callback) {
		if (_userPicture != null) {
			callback(_userPicture);
			return;
		}

		if (FacebookId == null && GooglePlayId == null) {
			throw new UnityException("BOTH IDS ARE NULL. THIS CANNOT BE POSSIBLE");
		}

		if (FacebookId != null) {
			Gc.FacebookPlugin.GetPhoto(FacebookId, callback);
			return;
		}

		if (GooglePlayId != null) {
			return;
		}
	}

	public bool HasAdsPurchase {
		get {return _hasAdsPurchase;}
	}
	
	public void ConsumePowerUp(string puId) {
		// Spends the power-up's soft price: a PriceSoft of 50 becomes SetSoftCash(-50), and then
		// the profile is saved.
		SetSoftCash((int)Gc.PowerUpArticles.Get(puId).PriceSoft*-1);
		Gc.PersistData.SaveUserInfo();

	}
	
	public void SetSoftCash(int qty) {
		// The first call ignores qty and sets the starting balance from the localized
		// "numInitialSoft" text; only later calls add qty, which may be negative.
		if (!initialSoft) {
			_softCash =  System.Convert.ToInt32(Gc.Localization.GetText("numInitialSoft"));
			initialSoft = true;		
		} else {
			_softCash+=qty;
		}
	}
	
	public void SetHardCash(int qty) {
		_hardCash+= qty;
	}
	
	public void IncrementLevel() {
		_level++;
	}

	public void SetLevel(int level) {
		_level = level;
	}
	
	public void SetTutorial(bool isCompleted) {
		_hasTutorialDone = isCompleted;
	}
	
	public void SetFacebookId(string fbId) {
		_facebookId = fbId;
	}

	public void SetGooglePlayId(string gId) {
		_googlePlayId = gId;
	}
	
	public void SetName(string name) {
		_showableName = name;
	}


	
	public void SetFirstAndLastName(string first, string last) {
		// A null argument keeps the previous value for that part.
		if (first != null) {
			_firstName = first;
		}
		if (last != null) {
			_lastName = last;
		}
	}

	public void SetLanguage(string lang) {
		// Only "es", "en" and "pt" are accepted; anything else keeps the current language.
		if (lang != "es" && lang != "en" && lang != "pt") {
			return;		
		}
		_lang = lang;
	}

	public void SetPowerUps(Dictionary<string,int> powerUps) {
		// Replaces the dictionary reference, so later SetPowerUp calls change the caller's
		// dictionary.
		_powerUps = powerUps;
	}

	public void SetPowerUp(string id, int qty) {
		// A new id starts at qty and an existing one is raised by qty, so a negative qty lowers
		// it.
		if (!_powerUps.ContainsKey(id)) {
			_powerUps.Add(id, qty);
		} else {
			_powerUps[id] += qty;
		}
	}

	public void SetUserPicture(Texture2D texture) {
		_userPicture = texture;
	}

	public void SetAdsPurchase(bool purchased) {
		_hasAdsPurchase = purchased;
	}

	public bool HasMusic {
		get { return _hasMusic; }
		set {
				_hasMusic = value;
				// The value is stored even without an AudioManager; music starts or stops only
				// when one exists.
				if (AudioManager.instance == null) {
					return;
				}

				if (_hasMusic) {
					AudioManager.instance.PlayMusic();
				} else {
					AudioManager.instance.StopMusic();
				}
			}
		}
	

	public bool HasSounds {
		get { return _hasSounds; }
		set { _hasSounds = value; }
	}
	
	
	public void DebugUserInfo() {
	}
}
