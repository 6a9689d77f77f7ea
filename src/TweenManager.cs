using UnityEngine;
using System.Collections;

public class TweenManager : MonoBehaviour {
	public static TweenManager i;
	private int lala;

	private void Start () {
		// The last TweenManager to start becomes i.
		i = this;
	}

	/// <summary>
	/// Tweens from 0 to numToCount. Each update sets lala to the current value, not the caller's
	/// variable.
	/// </summary>
	public void CountOneNumber(ref int numToCount, float time) {
		lala = numToCount;
		Hashtable i = iTween.Hash ("from", 0, "to", numToCount, "time", time, "onupdate", "Lala", "oncomplete", "OnTweenCompleted");
		iTween.ValueTo(gameObject, i);
	}

		private void Lala(float i) {
			lala = (int) i;
		}
		
		private void OnTweenCompleted() {
			Debug.Log("Finished");
		}


}
