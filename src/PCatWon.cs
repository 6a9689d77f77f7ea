/*
 * Prize pop-up for a won category. On opening it shows the category sprite and credits either 150
 * soft cash or 5 hard cash. It lets the player share a post with a per-category image, and runs
 * the caller's callback only while it is being disposed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PCatWon : ScreenBase {

	public Button btnOk;
	public Button btnShare;
	public tk2dBaseSprite sprite;
	private PCatWonData _data;
	public GameObject iceWon;
	public GameObject goldWon;

   private System.Action onDispose;

   protected override void ReadParameters (object parameters)
   {
		base.ReadParameters (parameters);
		_data = (PCatWonData)parameters;
   }

	protected override void Opening ()
	{
		base.Opening ();
		sprite.SetSprite(_data.catId);
		Debug.Log("entro");
		// moneda is 0..5: values 0 to 2 give ice (150 soft cash) and 3 to 5 give gold (5 hard
		// cash), an even split.
		int moneda = Random.Range(0,6);
		if(moneda<=2)
		{
			iceWon.SetActive(true);
			goldWon.SetActive(false);
			Gc.UserInfo.SetSoftCash(150);
		}
		else
		{
			iceWon.SetActive(false);
			goldWon.SetActive(true);
			Gc.UserInfo.SetHardCash(5);
		}
	}

	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		RegisterButton(btnOk,Call);
		RegisterButton(btnShare,Share);
	}

	private void Share()
	{
		string url = string.Empty;
		// A catId outside these six leaves url empty.
		switch(_data.catId)
		{
		case "tools":
			url = "http://imageshack.com/a/img841/9458/zrkh.png";
			break;
		case "countries":
			url = "http://imageshack.com/a/img837/6217/7r51.png";
			break;
		case "jobs":
			url = "http://imageshack.com/a/img843/8996/timi.png";
			break;
		case "fruits":
			url = "http://imageshack.com/a/img850/5341/u2a9.png";
			break;
		case "food":
			url = "http://imageshack.com/a/img842/3530/3aw2.png";
			break;
		case "animals":
			url = "http://imageshack.com/a/img845/3167/08io.png";
			break;
		
		}
		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("user",Gc.UserInfo.FirstName);
		dic.Add("catId",Gc.Localization.GetText(_data.catId));
		Gc.FacebookPlugin.ShareMessageWithLinkAndImage(Gc.Localization.GetText("postCatWon",dic),url,ShareCallback);
	}
	
	private void ShareCallback(string error)
	{
		if (error != string.Empty)
		{
			OpenPopUp(Sc.P_ERROR);
		}
	}
	
	/// <summary>
	/// Call only stores the callback; DisposePopUp runs it during the close, before the base
	/// disposal.
	/// </summary>
	private void Call()
	{
		onDispose = _data.callback;
		ClosePopUp();
	}

   protected override void DisposePopUp ()
   {
      onDispose ();
      base.DisposePopUp ();
   }
	
}

public class PCatWonData {
	public string catId;
	public System.Action callback;

}
