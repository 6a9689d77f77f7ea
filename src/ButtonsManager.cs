/*
 * A plain class that subscribes to EasyTouch simple taps when it is constructed. It forwards each
 * tap on a registered Button to that button's OnTap. A global flag lets callers switch all tap
 * handling off and back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonsManager 
{
	
	List<Button> _buttons;

	bool _canTouch = true;
	
	public ButtonsManager()
	{
		_buttons = new List<Button>();
		AddListeners();
	}

	public bool CanTouch
	{
		get{ return this._canTouch; }
	}

	public void EnableGameTouch()
	{
		this._canTouch = true;
	}

	public void DisableGameTouch()
	{
		this._canTouch = false;
	}
	
	private void AddListeners()
	{
        EasyTouch.On_SimpleTap += OnTouchStart;
	}
	
	private void OnTouchStart(Gesture gest)
	{
		// While touch is disabled, taps are dropped, not queued.
		if(!_canTouch)
			return;
		
		Button button;

        if (gest.pickObject == null)
        {
            return;
        }

        // Only a Button on the picked object itself counts, not one on a parent.
        button = gest.pickObject.GetComponent<Button>();

        if (button == null)
        {
            return;
        }

        if (IsRegister(button))
        {
            button.OnTap();
        }
        else
        {
            Debug.Log("Trying to access a Button that was not registered");
        }
			
	}
	
	
	public void LockButtons(List<Button> buttons)
	{		
		foreach (Button btn in buttons) {
			// The flag-only overload locks without changing visuals; EnableButtons later restores
			// the default visuals.
			btn.LockButton(true);
		}		
	}
	
	public void EnableButtons(List<Button> buttons)
	{
		foreach (Button btn in buttons) {
			btn.EnableButton();
		}	
	}
	
	public void RegisterButton(Button btn){
		if(!_buttons.Contains(btn))
			_buttons.Add(btn);
	}
	
	private bool IsRegister(Button button)
	{
		return _buttons.Contains(button);
	}
}
