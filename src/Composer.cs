/*
 * Composer is a share screen. It takes its starting text from the ComposeData passed in as
 * parameters and lets the user retype it with the on-screen keyboard. While a keyboard exists,
 * every frame copies its text into txtMessage and shows how many of the 140 characters are left.
 * Three of the buttons send the current txtMessage text to a posting method, either through
 * FacebookPlugin.PostMessage or through Gc.GooglePlayCenter.Share. Results are only logged. The
 * back action closes the popup.
 */
using UnityEngine;
using System;


public class Composer : ScreenBase 
{
	private ComposeData _data;
	
	public Button btnComposer;
	public Button btnFacebook;
	public Button btnTwitter;
	public Button btnGoogleP;
	public tk2dTextMesh txtMessage;
	private int currentLength;
	public tk2dTextMesh txtLimit;
	
	
	/// <summary>
	/// Character budget for the counter. The counter shows limit minus the message length, and this
	/// value is never enforced on the text itself.
	/// </summary>
	private int limit = 140;
	
	private TouchScreenKeyboard keyboard;
	
	public Color okColor;
	
	protected override void ReadParameters (object parameters)
	{
		base.ReadParameters (parameters);
		
		// A null parameter keeps any earlier _data, and OnUpdateText then skips filling the
		// message.
		if(parameters != null)
		{
			_data = (ComposeData)parameters;
		}
	}
	
	protected override void OnUpdateText ()
	{
		base.OnUpdateText ();
		if(_data != null)
		{
			txtMessage.text = _data.message;
			txtMessage.Commit();
		}
	}
	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		
		RegisterButton(btnComposer,OpenComposer);
		RegisterButton(btnFacebook,Facebook);
		RegisterButton(btnTwitter,Twitter);
		RegisterButton(btnGoogleP,GooglePlus);
	}
	
	private void OpenComposer()
	{
		// The keyboard opens empty rather than with the current message, so typing replaces the
		// text instead of editing it.
		keyboard = TouchScreenKeyboard.Open(string.Empty);
	}
	
	protected override void ScreenUpdate ()
	{
		base.ScreenUpdate ();
		// Once a keyboard has been opened it stays assigned after it closes, so this block keeps
		// running every frame from then on.
		if(keyboard != null)
		{
			if(!keyboard.active)
			{
				// When the keyboard closes with fewer than 10 characters typed, the message is
				// blanked instead of keeping the short text.
				if(keyboard.text.Length < 10)
				{
					txtMessage.text = string.Empty;
				}
				
				txtMessage.Commit();
				
			}
			else
			{
				txtMessage.text = keyboard.text;
				txtMessage.Commit();
			}
			
			// Worked example: 135 characters give 140 - 135 = 5. That is at most 10, so the
			// counter turns red. A 60-character text gives 80, shown in okColor.
			currentLength = limit - txtMessage.text.Length;
			txtLimit.text = currentLength.ToString();
			if(currentLength <= 10)
			{
				txtLimit.color = Color.red;
			}
			else
			{
				txtLimit.color = okColor;
			}
			txtLimit.Commit();
		}
	}
	
	protected override void OnBack ()
	{
		base.OnBack ();
		
		ClosePopUp();
	}
	
	
	private void Facebook()
	{
		// Any result string is only written to the log; the screen stays open whatever happens.
		Gc.FacebookPlugin.PostMessage(txtMessage.text, FacebookCallback);
	}
	private void FacebookCallback(string error)
	{
		Debug.Log(error);
	}
	
	private void Twitter()
	{
	}
	
	private void TwitterCallback(string error)
	{
		Debug.Log(error);
	}
	
	private void GooglePlus()
	{
		Gc.GooglePlayCenter.Share(txtMessage.text, GooglePlusCallback);
	}
	
	private void GooglePlusCallback(bool result)
	{
		Debug.Log(result);
	}
}

public class ComposeData
{
	public string message;
	public System.Action<string> callback;
}
