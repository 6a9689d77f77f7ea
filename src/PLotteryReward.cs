/*
 * Prize pop-up opened by the lottery: it shows the reward sprite and quantity text, and its OK and
 * share buttons each run the matching lottery action before closing.
 */
using UnityEngine;

public class PLotteryReward : ScreenBase {

	public tk2dTextMesh rewardQty;
	public tk2dBaseSprite spriteLogo;
	private PLotteryRewardData _data;
	public Button btnOk;
	public Button btnShare;

   protected override void ReadParameters (object parameters)
   {
		base.ReadParameters (parameters);
		_data = (PLotteryRewardData)parameters;
   }

	protected override void Opening ()
	{
		base.Opening ();
		spriteLogo.SetSprite(_data.rewardId);
		rewardQty.text = _data.rewardQty;
		rewardQty.Commit();
	}

	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		RegisterButton(btnOk,Call);
		RegisterButton(btnShare,Share);
	}

	/// <summary>
	/// Only one of callback and shareCall runs per opening, depending on which button is pressed.
	/// </summary>
	private void Call()
	{
		_data.callback.Invoke();
		ClosePopUp();
	}

	private void Share()
	{
		_data.shareCall.Invoke();
		ClosePopUp();
	}
}

public class PLotteryRewardData {
	public string rewardId;
	public string rewardQty;
	public System.Action callback;
	public System.Action shareCall;
}
