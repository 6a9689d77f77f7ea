/*
 * Pop-up that reports invites: Opening fills the localized txtInvitedDes text with the friend
 * count as qty and the ice amount as qtyI, and OK just closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PInvitedFriends : ScreenBase {

	public Button btnOk;
	private System.Action _callback;
	private PInvitedFriendsData _data;
	public tk2dTextMesh message;

	protected override void ReadParameters (object parameters)
	{
		base.ReadParameters (parameters);
		_data = (PInvitedFriendsData)parameters;
	}

	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		RegisterButton(btnOk,OkAction);
	}

	protected override void Opening ()
	{
		base.Opening ();
		var dic = new Dictionary<string, string>();
		dic.Add("qty", _data.friendQty + "");
		dic.Add("qtyI", _data.iceQty + "");
		message.text = Gc.Localization.GetText("txtInvitedDes",dic);
		message.Commit();
	}

	private void OkAction()
	{
		ClosePopUp();
	}

   protected override void DisposePopUp ()
   {
      base.DisposePopUp ();
   }

}

public class PInvitedFriendsData {
	public System.Action callback;
	public  int friendQty;
	public  int iceQty;
}
