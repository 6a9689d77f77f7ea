using UnityEngine;
using System;

public class PChooseLang : ScreenBase {

	public Button btnEn;
	public Button btnPt;
	public Button btnEs;
	private PChooseLangData data;
	protected override void ReadParameters (object parameters)
	{
		base.ReadParameters (parameters);
		data = (PChooseLangData)parameters;
	}

	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		RegisterButton(btnEn,SetLang("en"));
		RegisterButton(btnPt,SetLang("pt"));
		RegisterButton(btnEs,SetLang("es"));
	}

	/// <summary>
	/// The language is saved before the caller is notified, so data.call sees the new language; the
	/// pop-up closes first, so a pop-up that data.call opens keeps the caller stopped.
	/// </summary>
	public Action SetLang(string lang)
	{
		return () => 
		{
			Gc.GAnalyticsPlugin.LogEvent("Lang Chosen: "+lang);
			Gc.UserInfo.SetLanguage(lang);
			Gc.PersistData.SaveUserInfo();
			Gc.PopUpManager.AddPopUp("cl");
			ClosePopUp();
			data.call.Invoke();
		};
	}
}

public class PChooseLangData {
	public System.Action call;
}
