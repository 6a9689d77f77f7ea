/*
 * Plays a screen's in or out clip on the legacy animation component and stores a callback that
 * OnEnded runs. The fade-in also plays a sound.
 */
using System;
using UnityEngine;

public class ScreenAnimationManager : MonoBehaviour
{
	public string animationInName = "defaultIn";

	public string animationOutName = "defaultOut";

	public AudioClip audioClip;

	System.Action _onEnded;

	public ScreenAnimationManager()
	{
	}

	public void PlayFadeIn(System.Action onEnded)
	{
		if (audioClip == null)
		{
			// With no clip assigned, the screen fade sound plays.
			AudioManager.instance.PlaySound(AudioManager.SCREEN_FADE);			
		}
		else 
		{
			AudioManager.instance.PlaySound(audioClip);
		}

		animation.Play (animationInName);
		_onEnded = onEnded;
	}
	
	public void PlayFadeOut(System.Action onEnded)
	{
		animation.Play (animationOutName);
		_onEnded = onEnded;
	}

	public void OnEnded()
	{
		// Runs the callback from the latest play call. It is not cleared afterwards, so repeated
		// calls run it again.
		if (_onEnded != null) _onEnded();
	}
}
