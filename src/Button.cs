/*
 * Tappable control driven by ButtonsManager. TapRegistration stores an action and registers the
 * button, and registered taps then reach OnTap. OnTap plays a click and switches to the tap
 * visuals. It then either locks at once and runs the action, or waits 0.2 seconds before restoring
 * the default visuals and running the action. The visuals follow the enabled modes: sprite swap,
 * sprite tint, text tint, or an alpha lock that replaces the other lock visuals. While the button
 * is locked, taps and the delayed restore do nothing until EnableButton.
 */
using UnityEngine;

public class Button : MonoBehaviour {

    public AudioClip specialClip;
	
	[Header("Use Sprites Methods")]	
	public bool useSpriteMethod = false;
	public tk2dBaseSprite sprite;
	public string defaultSpriteName;
	public string tapSpriteName;
	public string lockedSpriteName;
	public string tapAnimationName = "ButtonDefault";

	
	private bool _isLocked = false;
	
	[Space(10)][Header("Use Alpha or Tint - Tint | Lock Button")]
	public bool lockDefaultWithAlpha = false;
	public Color defaultSpriteAlphaColor = new Color(1,1,1,1);
	public Color lockedSpriteAlphaColor = new Color(1,1,1,1);
	public Color defaultTextAlphaColor = new Color(1,1,1,1);
	public Color lockedTextAlphaColor = new Color(1,1,1,1);

   	[Space(10)]	
	public tk2dBaseSprite[] sprites;
	public tk2dTextMesh[] texts;

	[Space(10)][Header("Use Sprites Tint Methods")]	
	public bool useTintSprite = false;
	public Color defaultSpritesColor = new Color(1,1,1,1);
	public Color tapSpritesColor = new Color(1,1,1,1);
	public Color lockedSpritesColor = new Color(1,1,1,1);
	
	[Space(10)][Header("Use Texts Tint Methods")]	
	public bool useTintText = false;
	public Color defaultTextsColor = new Color(1,1,1,1);
	public Color tapTextsColor = new Color(1,1,1,1);
	public Color lockedTextsColor = new Color(1,1,1,1);
	
	[Space(10)][Header("Lock Button on first tap / Default After 0.2 sec")]
	public bool lockOnFirstTap = false;


    private System.Action _onTapAction;
	
	public bool IsLocked{
		get{ return _isLocked; }
	}
	
	public void TapRegistration(System.Action onTapAction){
		// Calling this again replaces the action; the manager ignores duplicate registrations.
		this._onTapAction = onTapAction;
		RegisterWithManager();
	}
	
	private void RegisterWithManager(){		
		GameCenter.i.ButtonsManager.RegisterButton(this);	
	}
	
	public void OnTap(){
		
		if(_isLocked)
			return;

        // A clip assigned to this button replaces the generic click.
        if (specialClip == null)
        {
            AudioManager.instance.PlaySound(AudioManager.BUTTON_GENERIC);
        }
        else
        {
            AudioManager.instance.PlaySound(specialClip);
        }

		if(useSpriteMethod)
			TapSpriteMethod();
		
		if(useTintSprite)
			TapSpritesTint();
		
		if(tapAnimationName != string.Empty)
			animation.Play(tapAnimationName);

		
		if(lockOnFirstTap){

			// Locking first keeps later taps from running the action again.
			LockButton();
			
			if(this._onTapAction != null)
				this._onTapAction.Invoke();

		}else{
			// Invoke finds the private method by its name, so renaming DefaultEverything breaks
			// the delayed restore.
			Invoke("DefaultEverything", 0.2f);
		}
		
		
	}

	private void DefaultEverything(){

		// If the button was locked during the 0.2-second delay, neither the visuals nor the action
		// run.
		if(_isLocked)
			return;

		if(useSpriteMethod)
			DefaultSpriteMethod();
		if(useTintSprite)
			DefaultSpritesTint();

		if(this._onTapAction != null)
			this._onTapAction.Invoke();

	}
	
	private void DefaultSpriteMethod(){		
		if(sprite != null)
			sprite.SetSprite(defaultSpriteName);
		
		// Only with alpha locking is the sprite's color restored here, to defaultSpriteAlphaColor.
		if(lockDefaultWithAlpha && sprite != null)
			sprite.color = defaultSpriteAlphaColor;	
	}
	
	private void TapSpriteMethod(){		
		if(sprite != null)
			sprite.SetSprite(tapSpriteName);		
	}
	
	private void LockSpriteMethod(){
		if(sprite != null)
			sprite.SetSprite(lockedSpriteName);		
	}
	
	private void DefaultSpritesTint(){		
		foreach (tk2dBaseSprite sp in sprites) {			
			sp.color = defaultSpritesColor;
		}
		
		// Text tint runs only together with sprite tint here; EnableButton handles the text-only
		// case on its own.
		if(!useTintText) return;
		
		foreach (tk2dTextMesh text in texts) {
			text.color = defaultTextsColor;
			text.Commit();
		}
	}
	
	private void TapSpritesTint(){		
		foreach (tk2dBaseSprite sp in sprites) {			
			sp.color = tapSpritesColor;
		}
		
		if(!useTintText) return;
		
		foreach (tk2dTextMesh text in texts) {
			text.color = tapTextsColor;
			text.Commit();
		}
	}

	private void LockSprites(){
		foreach (tk2dBaseSprite sp in sprites) {			
			sp.color = lockedSpritesColor;
		}
	}
	
	private void LockTexts(){
		
		foreach (tk2dTextMesh text in texts) {
			text.color = lockedTextsColor;
			text.Commit();
		}
	}
	
	public void LockButton(){

		if(_isLocked)
			return;

		_isLocked = true;

		// Alpha locking takes precedence: when lockDefaultWithAlpha is set, only LockWithAlpha
		// changes the visuals.
		if(useSpriteMethod && !lockDefaultWithAlpha)
			LockSpriteMethod();
		
		if(useTintSprite && !lockDefaultWithAlpha)
			LockSprites();
		
		if(useTintText && !lockDefaultWithAlpha)
			LockTexts();
		
		if(lockDefaultWithAlpha)
			LockWithAlpha();
	}

    /// <summary>
    /// Sets only the flag and leaves the visuals as they are; ButtonsManager.LockButtons uses this
    /// overload.
    /// </summary>
    public void LockButton(bool forceLock)
    {

        if (_isLocked)
            return;

        _isLocked = true;
    }
	
	/// <summary>
	/// Restores visuals for the sprite, sprite tint and text tint modes; does not run the tap action.
	/// </summary>
	public void EnableButton(){
		
		if(!_isLocked)
			return;
		
		_isLocked = false;
		
		if(useSpriteMethod)
			DefaultSpriteMethod();
		
		// With sprite tint on, DefaultSpritesTint also restores the texts. Otherwise the else
		// branch restores them directly.
		if(useTintSprite)
			DefaultSpritesTint();
		else if(useTintText)
			foreach (tk2dTextMesh text in texts) {
				text.color = defaultTextsColor;
				text.Commit();
			}
		
	}
	
	private void LockWithAlpha(){
		
		foreach (tk2dBaseSprite sp in sprites) {			
			// Keeps each color's RGB and takes only the alpha: (1, 0.5, 0, 1) with a locked alpha
			// of 0.4 becomes (1, 0.5, 0, 0.4).
			sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, lockedSpriteAlphaColor.a);
		}
		
		foreach (tk2dTextMesh text in texts) {
			text.color = new Color(text.color.r, text.color.g, text.color.b, lockedTextAlphaColor.a);
			text.Commit();
		}
		
	}


    public void CheckSprite(string spriteName)
    {
        sprite.SetSprite(spriteName);
    }


}
