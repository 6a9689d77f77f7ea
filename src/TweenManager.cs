using UnityEngine;
using System.Collections;

public class TweenManager : MonoBehaviour {
	public static TweenManager i;
	private int _count;

	private void Start () {
		// The last TweenManager to start becomes i.
		i = this;
	}

	/// <summary>
	/// Tweens from 0 to numToCount. Each update sets _count to the current value, not the caller's
	/// variable.
	/// </summary>
	public void CountOneNumber(ref int numToCount, float time) {
		_count = numToCount;
		Hashtable hash = iTween.Hash ("from", 0, "to", numToCount, "time", time, "onupdate", "OnCountUpdate", "oncomplete", "OnTweenCompleted");
		iTween.ValueTo(gameObject, hash);
	}

		private void OnCountUpdate(float i) {
			_count = (int) i;
		}
		
		private void OnTweenCompleted() {
			Debug.Log("Finished");
		}


}
