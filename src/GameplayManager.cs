/*
 * Runs one unscramble round: it picks or restores a target word, creates one letter button per
 * character, deals shuffled letters onto them, and builds a guess from taps. Once the guess
 * reaches the word's length, a result animation plays. Its end callback then opens the correct
 * screen with a time-based cube reward, or the incorrect screen with the word and letter order
 * saved for a retry. Power-ups check soft cash, charge it and refill the same buttons. Buttons
 * must exist before letters are assigned, because assignment indexes buttonList by position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class GameplayManager : ScreenBase {
	
	public Button btnPowerUpShuffle;
	public Button btnPowerUpFirstLetter;
	public Button btnPoweUpHelp;
	public Button btnPowerUpNextWord;
	public Button btnClear;
	
	private string _wordTarget;
	
	public Transform ph;
	public GameObject charButtonPrefab;
	
	public tk2dTextMesh txtMessage;
	
	
	public tk2dTextMesh numSoftCash;
	
	public AnimationsCallbacks animCalls;
	
	private List<CharButton> buttonList = new List<CharButton>();
	
	private GameplayData _data;
	
	public AnimationsCallbacks _animCallback;
	
	public GameObject resultObj;
	private bool _firstTimeWriting = true;
	
	public List<string> testList = new List<string>();
	/// <summary>
	/// Selected letters in tap order, each paired with its button object, so equal letters on
	/// different buttons stay distinct.
	/// </summary>
	private List<KeyValuePair<GameObject, char>> guess = new List<KeyValuePair<GameObject, char>>();
	
	protected override void ReadParameters(object parameters) {
		base.ReadParameters(parameters);
		_data = (GameplayData)parameters;
	}
	
	protected override void RegisterButtons() {
		base.RegisterButtons();
		RegisterButton(btnPowerUpShuffle, Shuffle);
		RegisterButton(btnPowerUpFirstLetter, FirstLetter);
		RegisterButton(btnPoweUpHelp, AskHelp);
		RegisterButton(btnPowerUpNextWord, NextWord);
		RegisterButton(btnClear, ClearSelections);
	}
	
	public tk2dTextMesh costSf;
	public tk2dTextMesh costFl;
	public tk2dTextMesh costRg;
	public tk2dTextMesh costHp;
	
	protected override void Opening() {
		base.Opening();
		Gc.GAnalyticsPlugin.LogEvent("[to]:[GAMEPLAY]");
		Gc.MonetizationManager.RequestInterstitial();
		
		_timer = 0f;
		
		txtMessage.text = Gc.Localization.GetText("txtMakeTheWord");
		txtMessage.Commit();
		
		SetSoftCash();
		
		if(Gc.PopUpManager.ShowThisPopUp("ht")) {
			PopUpGenericData p = new PopUpGenericData();
			p.popupId = "ht";
			OpenPopUp(Sc.P_HOWTO, p);
		}
		
		// Each label shows the soft price of one power-up article; costRg shows the price of "nw".
		costSf.text = Gc.PowerUpArticles.Get("sf").PriceSoft.ToString();
		costSf.Commit();
		
		costFl.text = Gc.PowerUpArticles.Get("fl").PriceSoft.ToString();
		costFl.Commit();
		
		costRg.text = Gc.PowerUpArticles.Get("nw").PriceSoft.ToString();
		costRg.Commit();
		
		costHp.text = Gc.PowerUpArticles.Get("hp").PriceSoft.ToString();
		costHp.Commit();
		
		// Skipping is locked when the category has no later word.
		if(Gc.Words.isLastWord(_data.categoryId)) {
			btnPowerUpNextWord.LockButton();
		}
		
		
		// Null or empty means a fresh round, so a new word is drawn, stored as pending and saved;
		// a retry passes the previous word back in.
		if(_data.wordTarget == string.Empty || _data.wordTarget == null) {
			
			_wordTarget = GetWord();
			Gc.UserInfo.wordPending = _wordTarget;
			Gc.PersistData.SaveUserInfo();
		} else {
			_wordTarget = _data.wordTarget;
		}
		
		// Clear stays hidden until the first letter is tapped.
		btnClear.gameObject.SetActive(false);
	}
	
	private void SetSoftCash() {
		numSoftCash.text = Gc.UserInfo.GetSoftCash.ToString();
		numSoftCash.Commit();
	}
	
	protected override void OnUpdateText() {
		base.OnUpdateText();
		
		Gc.topBar.SetTitle(_data.categoryId);
	}
	
	protected override void ScreenReady() {
		base.ScreenReady();
		CreateCharButtons();
		AssignCharacters();
		
		// The solve timer starts only after the buttons are created and filled.
		_countTime = true;
	}
	
	private string GetWord() {
		return Gc.Words.GetWord(_data.categoryId);
	}
	
	/// <summary>
	/// Places buttons in rows of six from the ph position, 0.7 units apart. An 8-character word
	/// gives six buttons on the first row and two on a row 0.7 lower. Spaces in the word also get a
	/// button.
	/// </summary>
	private void CreateCharButtons() {
		
		float x = 0;
		float y = 0f;
		
		int countRow = 0;
		
		Vector2 pos = new Vector2();
		
		for(int i = 0; i < _wordTarget.Length; i++) {
			GameObject go = (GameObject)Instantiate(charButtonPrefab);
			
			if(countRow == 6) {
				countRow = 0;
				x = 0f;
				y -= 0.7f;
			}
			
			
			pos = new Vector2(ph.transform.position.x + x, ph.transform.position.y + y);
			go.transform.position = pos;
			go.transform.parent = ph;
			
			CharButton charButton = go.GetComponent<CharButton>();
			buttonList.Add(charButton);
			
			countRow++;
			x += 0.7f;
		}
	}
		
	/// <summary>
	/// Letters in the order they sit on the buttons. This order is saved on a wrong answer so a
	/// retry shows the same layout, and it is posted as the scrambled word when asking for help.
	/// </summary>
	private List<char> charsToKeep = new List<char>();
	
	private string AssignCharacters() {
		
		// Retry path: the saved order is copied onto the buttons and then cleared from the data,
		// so a later shuffle randomizes again.
		if(_data.charsInSameOrder.Count != 0) {
			charsToKeep = new List<char>();
			charsToKeep.AddRange(_data.charsInSameOrder);
			_data.charsInSameOrder = new List<char>();
			for (int i = 0; i < charsToKeep.Count; i++)
            {
				buttonList[i].FillChar(charsToKeep[i]);
			}
			return string.Empty;
		}
		
		List<char> charsList = new List<char>();
		charsToKeep = new List<char>();
		
		string result = string.Empty;
		int l = 0;
		
		// Multi-word targets are shuffled word by word with each space kept in place, so "AB CD"
		// can become "BA DC" but no letter crosses the space.
		if(_wordTarget.Contains(" ")) {
			string[] c = _wordTarget.Split(' ');
			int j = 0;
			foreach(string str in c) {
				if(j > 0) {
					result += " ";
				}
				
				foreach(char ch in str) {
					charsList.Add(ch);
				}
				l = charsList.Count;
				for(int i = 0; i < l; i++) {
					// Draws a random remaining letter and removes it, giving a shuffle without
					// repeats.
					int rn = UnityEngine.Random.Range(0, charsList.Count);
					result += charsList[rn];
					charsList.Remove(charsList[rn]);
				}
				charsList.Clear();
				
				j++;
			}
			
			for(int i = 0; i < result.Length; i++) {
				buttonList[i].FillChar(result[i]);
				charsToKeep.Add(result[i]);
			}
			
			
		} else {
			
			foreach(char c in _wordTarget) {
				charsList.Add(c);
			}
			
			l = charsList.Count;
			
			for(int i = 0; i < l; i++) {
				int rn = UnityEngine.Random.Range(0, charsList.Count);
				result += charsList[rn];
				buttonList[i].FillChar(charsList[rn]);
				charsToKeep.Add(charsList[rn]);
				charsList.Remove(charsList[rn]);
			}
		}
		
		// If the shuffle happens to reproduce the target, the whole assignment runs again and
		// refills every button until the order differs.
		while(result == _wordTarget) {
			result = AssignCharacters();
		}
		
		// Once First Letter has been bought, every reshuffle highlights the first button carrying
		// the target's first letter again.
		if(isFirstLetter) {
			foreach(CharButton cb in buttonList) {
				if(cb.character == _wordTarget[0]) {
					cb.SetFirstLetter();
					break;
				}
			}
		}
		
		
		return result;
	}
	
	private float _timer;
	
	private bool _countTime;
	
	private string wordMixEs;
	private string wordMixPt;
	private string wordMixEn;
	
	protected override void ScreenUpdate() {
		base.ScreenUpdate();
		// Frame time accumulates only while _countTime is set, from ScreenReady until a correct
		// answer.
		if(_countTime) {
			_timer += Time.deltaTime;
		}
	}
	
	private List<CharButton> touchedButtonList = new List<CharButton>();
	
	public void ReceiveButton(GameObject pickedButton) {
		
		CharButton cb = pickedButton.GetComponent<CharButton>();
		
		// The first tap replaces the prompt text and shows Clear.
		if(_firstTimeWriting) {
			
			txtMessage.text = string.Empty;
			btnClear.gameObject.SetActive(true);
			_firstTimeWriting = false;
		}
		
		KeyValuePair<GameObject, char> letter = new KeyValuePair<GameObject, char>(cb.gameObject, cb.character);
		
		// Tapping a selected button deselects it; any other tap appends the letter and disables
		// the button. The text is then rebuilt from guess, so removing a middle letter closes the
		// gap.
		if(guess.Contains(letter)) {
			guess.Remove(letter);
			cb.EnableButton();
			touchedButtonList.Remove(cb);
		} else {
			guess.Add(letter);
			touchedButtonList.Add(cb);
			cb.DisableButton();
		}
		
		txtMessage.text = string.Empty;
		
		for(int i = 0; i < guess.Count; i++) {
			txtMessage.text += guess[i].Value.ToString();
		}
		
		txtMessage.Commit();
		
		// Because && short-circuits, isCorrect runs only at full length. It starts a result
		// animation in both outcomes and returns whether the word matched.
		if(isFinished() && isCorrect(txtMessage.text)) {
			_countTime = false;
		}
	}
	
	/// <summary>
	/// Resets the prompt, hides Clear and re-enables every touched button; power-ups also call this
	/// before they change the buttons.
	/// </summary>
	private void ClearSelections() {
		txtMessage.text = Gc.Localization.GetText("txtMakeTheWord");
		txtMessage.Commit();
		btnClear.gameObject.SetActive(false);
		
		_firstTimeWriting = true;
		
		foreach(CharButton cb in touchedButtonList) {
			cb.EnableButton();
		}
		
		guess.Clear();
		touchedButtonList.Clear();
	}
	
	private bool isFinished() {
		if(txtMessage.text.Length == _wordTarget.Length) {
			return true;
		} else {
			return false;
		}
	}
	
	private bool isCorrect(string txt) {
		// Only the typed text is upper-cased before comparing, so the target must already be upper
		// case to match.
		if(txt.ToUpper() == _wordTarget) {
			// This end callback decides which screen follows the result animation.
			_animCallback.SetEndCallback(GoCorrect);
			resultObj.SetActive(true);
			resultObj.animation.Play("ResultCorrect");
			
			return true;
		} else {
			_animCallback.SetEndCallback(GoIncorrect);
			resultObj.SetActive(true);
			resultObj.animation.Play("ResultIncorrect");
			return false;
		}
	}
	
	private void GoCorrect() {
		Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[CorrectAnswer]");
		
		// Shown as minutes and seconds, so 75 s gives "01m:15s".
		TimeSpan timeSpan = TimeSpan.FromSeconds(_timer);
		
		string time = String.Format("{00:D2}m:{1:00}s", timeSpan.Minutes, timeSpan.Seconds);
		
		int iceAmount = 0;
		
		// Faster solves earn more cubes, so 25 s falls in the 20 to 30 band and gives 3.
		if(_timer <= 10f) {
			//Ice Cubes: 5
			iceAmount = 5;
		} else if (_timer > 10f && _timer <= 20f) {
			//Ice Cubes: 4
			iceAmount = 4;
		} else if (_timer > 20f && _timer <= 30f) {
			//Ice Cubes: 3
			iceAmount = 3;
		} else if (_timer > 30f &&  _timer <= 50f) {
			//Ice Cubes: 2
			iceAmount = 2;
		} else if (_timer > 50f) {
			//Ice Cubes:1
			iceAmount = 1;
		}
		
		CorrectData cData = new CorrectData(_wordTarget, _data.categoryId, time, iceAmount);
		GoTo(Sc.CORRECT, cData);
		Gc.topBar.ShowButtons();
	}
	
	private void GoIncorrect() {
		Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[IncorrectAnswer]");
		
		IncorrectData iData = new IncorrectData();
		// Saves the word and current letter order into the same data object, so the incorrect
		// screen can hand it back for a retry.
		_data.wordTarget = _wordTarget;
		_data.charsInSameOrder = charsToKeep;
		iData.gData = _data;
		GoTo(Sc.INCORRECT,iData);
	}
	
	private void Retry() {
		ClearSelections();
	}
	
	#region Powerups
	
	private void Shuffle() {
		
		// When the explanation popup is due, it opens with Shuffle as its action and this call
		// stops without charging.
		if(Gc.PopUpManager.ShowThisPopUp("psf")) {
			PopUpGenericData p = new PopUpGenericData(Shuffle);
			p.popupId = "psf";
			OpenPopUp(Sc.P_SHUFFLE_HELP, p);
			return;
		}
		
		// Too little soft cash opens the shop instead of charging.
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get("sf").PriceSoft) {
			OpenPopUp(Sc.SHOP);
			return;
		}
		
		Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[PowerUp]:[Shuffle]");
		
		Gc.UserInfo.ConsumePowerUp("sf");
		SetSoftCash();
		
		// Game touch stays off until ShuffleCallback re-enables it, so taps cannot land during the
		// swap.
		Gc.ButtonsManager.DisableGameTouch();
		
		foreach(CharButton cb in buttonList) {
			cb.SetOutFirstLetter();
		}
		
		// Selections are cleared before letters change, because guess holds characters from the
		// old layout.
		ClearSelections();
		
		// ShuffleCallback is registered as the end callback on animCalls before the animations
		// start.
		animCalls.SetEndCallback(ShuffleCallback);
		foreach(CharButton cb in buttonList) {
			cb.animation.Play("CharButtonOut");
		}
		
		animation.Play("ShuffleCallback");
	}
	
	/// <summary>
	/// Reuses the existing buttons; only their characters change.
	/// </summary>
	private void ShuffleCallback() {
		AssignCharacters();
		Gc.ButtonsManager.EnableGameTouch();
	}
	
	/// <summary>
	/// Stays true for the rest of the word, so reshuffles keep the hint; NextWord resets it.
	/// </summary>
	private bool isFirstLetter;
	
	private void FirstLetter() {
		
		if(Gc.PopUpManager.ShowThisPopUp("pfl")) {
			PopUpGenericData p = new PopUpGenericData(FirstLetter);
			p.popupId = "pfl";
			OpenPopUp(Sc.P_FIRSTLETTER_HELP, p);
			return;
		}
		
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get("fl").PriceSoft) {
			OpenPopUp(Sc.SHOP);
			return;
		}
		
		Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[PowerUp]:[FirstLetter]");
		
		isFirstLetter = true;
		Gc.UserInfo.ConsumePowerUp("fl");
		SetSoftCash();
		// Locked after purchase, so the hint is bought at most once per word.
		btnPowerUpFirstLetter.LockButton();
		
		ClearSelections();
		
		// Pre-selects the first button holding the target's first letter as if it had been tapped,
		// so the guess starts with it and Clear can undo it.
		foreach(CharButton cb in buttonList) {
			if(cb.character == _wordTarget[0]) {
				cb.SetFirstLetter();
				cb.DisableButton();
				
				txtMessage.text = _wordTarget[0].ToString();
				txtMessage.Commit();
				btnClear.gameObject.SetActive(true);
				
				guess.Add(new KeyValuePair<GameObject, char>(cb.gameObject, cb.character));
				touchedButtonList.Add(cb);
				
				return;
			}
		}
	}
	
	private void AskHelp() {
		
		if(Gc.PopUpManager.ShowThisPopUp("pfbh")) {
			PopUpGenericData p = new PopUpGenericData(AskHelp);
			p.popupId = "pfbh";
			OpenPopUp(Sc.P_FBHELP, p);
			return;
		}
		
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get("hp").PriceSoft) {
			OpenPopUp(Sc.SHOP);
			return;
		}
		
		// Languages other than es, en and pt leave the image link empty.
		string url = string.Empty;
		switch(Gc.UserInfo.Language) {
		case "es":
			url = "http://imagizer.imageshack.us/v2/xq90/841/x1ym.png";
			break;
		case "en":
			url = "http://imagizer.imageshack.us/v2/xq90/834/nzle.png";
			break;
		case "pt":
			url = "http://imagizer.imageshack.us/v2/xq90/837/4vvz.png";
			break;
		}
		
		// The post shows the letters in their current button order, not the answer.
		string scrambledWord = string.Empty;
		foreach(char c in charsToKeep) {
			scrambledWord += c;
		}
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("user",Gc.UserInfo.FirstName);
		dic.Add("word", scrambledWord);
		dic.Add("catId", Gc.Localization.GetText(_data.categoryId));
		
		Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[PowerUp]:[AskingHelp]");
		
		// Cash is only checked here; the charge happens in AskHelpCallback.
		Gc.FacebookPlugin.ShareMessageWithLinkAndImage(Gc.Localization.GetText("postHelp", dic), url, AskHelpCallback);
	}
	
	private void AskHelpCallback(string error) {
		// An empty error string means the post succeeded, and only then is hp consumed.
		if(error == string.Empty) {
			OpenPopUp(Sc.P_POST_SUCCEED);
			Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[PowerUp]:[Asking Help]:[Succeed]");
			
			Gc.UserInfo.ConsumePowerUp("hp");
			SetSoftCash();
			
		} else {
			Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[PowerUp]:[Asking Help]:[Failed]");
			OpenPopUp(Sc.P_ERROR);
		}
	}
	
	private void DestroyButtons() {
		foreach(CharButton cb in buttonList) {
			Destroy(cb.gameObject);
		}
		
		buttonList.Clear();
	}
	
	private void NextWord() {
		if(Gc.PopUpManager.ShowThisPopUp("pnw")) {
			PopUpGenericData p = new PopUpGenericData(NextWord);
			p.popupId = "pnw";
			OpenPopUp(Sc.P_NEXTWORD, p);
			return;
		}
		
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get("nw").PriceSoft) {
			OpenPopUp(Sc.SHOP);
			return;
		}
		// Drops the first-letter hint and unlocks its button for the new word.
		isFirstLetter = false;
		btnPowerUpFirstLetter.EnableButton();
		Gc.GAnalyticsPlugin.LogEvent("[GAMEPLAY]:[PowerUp]:[NextWord]");
		Gc.UserInfo.ConsumePowerUp("nw");
		SetSoftCash();
		
		animCalls.SetEndCallback(NextWordCall);
		foreach(CharButton cb in buttonList) {
			cb.animation.Play("CharButtonOut");
		}
		
		animation.Play("ShuffleCallback");
	}
	
	/// <summary>
	/// Destroys the old buttons and restarts the timer. It then draws and saves a new pending word
	/// before creating buttons for its length.
	/// </summary>
	private void NextWordCall() {
		ResetAll();
		_timer = 0f;
		_wordTarget = GetWord();
		
		Gc.UserInfo.wordPending = _wordTarget;
		Gc.PersistData.SaveUserInfo();
		
		CreateCharButtons();
		AssignCharacters();
	}
	
	private void ResetAll() {
		ClearSelections();
		foreach(CharButton cb in buttonList) {
			Destroy(cb.gameObject);
		}
		
		buttonList.Clear();
	}
	
	#endregion
}
