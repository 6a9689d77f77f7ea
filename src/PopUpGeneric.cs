/*
 * Generic pop-up with up to three buttons, configured by a PopUpGenericData passed as its
 * parameters. A button press stores that button's action in onDispose and closes the pop-up, and
 * DisposePopUp then runs the stored action. With forceNotClose set, the pop-up stays open and the
 * action runs at once. A non-empty popupId is recorded in PopUpManager when the pop-up opens.
 */
using System;
using UnityEngine;

public class PopUpGeneric : ScreenBase
{
	private PopUpGenericData _data;
	
	public Button btnYes;
	public Button btnNo;
	public Button btnExtra;
	
	public System.Action onDispose;
	
	protected override void ReadParameters (object parameters)
	{
		base.ReadParameters (parameters);
		// The cast throws if some other type is passed. With null parameters, _data stays null and
		// any button just closes the pop-up.
		if (parameters != null) _data = (PopUpGenericData)parameters;
	}
	
	protected override void OnBack()
	{
		base.OnBack ();

		// Back counts as Yes only when there is neither a No nor an Extra action. Otherwise it
		// does nothing beyond the base.
		if (_data != null && _data.noAction == null && _data.extraAction == null)
		{
			YesAction();
		}
	}
	
	protected override void Opening ()
	{
		base.Opening ();
		
		if (_data != null && _data.popupId != null && _data.popupId != string.Empty)
		{
			Gc.PopUpManager.AddPopUp(_data.popupId);
		}
	}
	
	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		
		if (btnYes != null) RegisterButton (btnYes, YesAction);
		if (btnNo != null) RegisterButton (btnNo, NoAction);
		if (btnExtra != null) RegisterButton (btnExtra, ExtraAction);
	}
	
	// Acciones
	private void YesAction()
	{
		if (_data != null && _data.yesAction != null)
		{
			// A button without its own action leaves onDispose holding whatever it already had.
			onDispose = _data.yesAction;
		}

		ClosingPopUp ();
	}
	
	private void NoAction()
	{
		if (_data != null && _data.noAction != null)
		{
			onDispose = _data.noAction;
		}

		ClosingPopUp ();
	}
	
	private void ExtraAction()
	{
		if (_data != null && _data.extraAction != null)
		{
			onDispose = _data.extraAction;
		}

		ClosingPopUp ();
	}
	
	private void ClosingPopUp()
	{
		if (_data != null)
		{
			if (!_data.forceNotClose)
			{
				ClosePopUp();
			}
			else if (onDispose != null)
			{
				onDispose();
			}
		}
		else 
		{
			ClosePopUp();
		}
	}

	protected override void DisposePopUp ()
	{
		// Runs the action chosen by the last button, if any, before the base disposal.
		if (onDispose != null) onDispose();
		
		base.DisposePopUp ();
	}
}

public class PopUpGenericData
{
	public System.Action yesAction;
	public System.Action noAction;
	public System.Action extraAction;
	
	public string popupId;
	
	public bool forceNotClose;
	
	public PopUpGenericData()
	{
	}
	
	public PopUpGenericData(System.Action _yesAction)
	{
		yesAction = _yesAction;
	}
	
	public PopUpGenericData(System.Action _yesAction, System.Action _extraAction, bool final)
	{
		yesAction = _yesAction;
		extraAction =  _extraAction;
	}
	
	public PopUpGenericData(System.Action _yesAction, System.Action _noAction)
	{
		yesAction = _yesAction;
		noAction = _noAction;
	}
	
	public PopUpGenericData(System.Action _yesAction, System.Action _noAction, System.Action _extraAction)
	{
		yesAction = _yesAction;
		noAction = _noAction;
		extraAction = _extraAction;
	}
}
