/*
 * Pop-up for a pending category and word. Continue closes it and runs continueAction. The other
 * button opens the shop if soft cash is below the power-up's soft price. Otherwise it clears the
 * pending category and word, saves, consumes the power-up, runs cancelAction and closes.
 */
using UnityEngine;

public class PPending : ScreenBase {

	public Button btnContinue;
	public Button btnCancel;
	public tk2dTextMesh puCost;
	private PPendingData _data;

	protected override void ReadParameters (object parameters)
	{
		base.ReadParameters (parameters);
		_data = (PPendingData)parameters;
	}

	protected override void Opening ()
	{
		base.Opening ();
		puCost.text = Gc.PowerUpArticles.Get(_data.pId).PriceSoft.ToString();
		puCost.Commit();
	}

	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		RegisterButton(btnContinue,Continue);
		RegisterButton(btnCancel,CancelAndBuy);
	}

	private void Continue()
	{
		ClosePopUp();
		_data.continueAction.Invoke();
	}

	private void CancelAndBuy()
	{
		// With too little soft cash, the shop opens and this pop-up is not closed.
		if(Gc.UserInfo.GetSoftCash < Gc.PowerUpArticles.Get(_data.pId).PriceSoft)
		{
			OpenPopUp(Sc.SHOP);
		}
		else
		{
			Gc.UserInfo.categoryPending = string.Empty;
			Gc.UserInfo.wordPending = string.Empty;
			Gc.PersistData.SaveUserInfo();
			Gc.UserInfo.ConsumePowerUp(_data.pId);
			_data.cancelAction.Invoke();
			ClosePopUp();
		}
	}
}

public class PPendingData {
	public string pId;
	public System.Action continueAction;
	public System.Action cancelAction;
}
