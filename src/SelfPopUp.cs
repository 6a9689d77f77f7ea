/*
 * Base class for pop-ups that reopen while requests are pending. StartSelfPopUp prepares
 * parameters and plays the optional fade-in before SelfPopUpReady. CloseSelfPopUp restarts that
 * cycle while requests remain, and otherwise destroys the object, after the fade-out if there is
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfPopUp : MonoBehaviour
{
	public bool hasAnimationIn;

	public bool hasAnimationOut;

	public ScreenAnimationManager ScreenAnimationManager;

	protected List<object>requests = new List<object>();

	public SelfPopUp ()
	{

	}

	protected virtual void PrepareParameter()
	{

	}

	public virtual void StartSelfPopUp()
	{
		PrepareParameter ();
		
		if(hasAnimationIn)
		{
			ScreenAnimationManager.PlayFadeIn(SelfPopUpReady);
		}
		else 
		{
			SelfPopUpReady();
		}
	}

	protected virtual void SelfPopUpReady()
	{

	}

	public virtual void AddRequest(object obj)
	{
		requests.Add (obj);
	}

	protected virtual void CloseSelfPopUp()
	{
		// Requests are not removed here, so a subclass must take them out of the list for the
		// cycle to end.
		if (requests.Count > 0)
		{
			if (hasAnimationOut)
				ScreenAnimationManager.PlayFadeOut(StartSelfPopUp);
			else
				StartSelfPopUp();
		}
		else if (hasAnimationOut)
		{
			ScreenAnimationManager.PlayFadeOut(DisposeSelfPopUp);
		}
		else
		{
			DisposeSelfPopUp();
		}
	}

	protected virtual void DisposeSelfPopUp()
	{
		Destroy(gameObject);
	}
}
