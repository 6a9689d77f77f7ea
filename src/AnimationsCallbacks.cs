/*
 * Gives animations hooks that play sounds through AudioManager.instance and run a stored end
 * callback. OnEndAnimation does nothing until SetEndCallback has supplied one.
 */
using UnityEngine;
using System;

public class AnimationsCallbacks : MonoBehaviour {

	Action _initCallback;
	Action _endCallback;

	public void SetInitCallback(Action init){
		_initCallback = init;
	}

	public void SetEndCallback(Action end){
		_endCallback = end;
	}

	public void PlaySound(int audioIndex){
		AudioManager.instance.PlaySound (audioIndex);
	}

	public void PlaySlotSound(){		
		// The integer form of Range excludes max, so this plays clip 24 or 25.
		AudioManager.instance.PlayRandom (24,26);
	}

	public void OnEndAnimation(){
		if(this._endCallback != null)
			this._endCallback.Invoke();
	}

}
