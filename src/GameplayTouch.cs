/*
 * Forwards taps on letter buttons to the gameplay manager with a random button sound, as long as
 * canTouch is set. It subscribes to the touch-start event on Awake and unsubscribes on destroy, so
 * the event no longer reaches a destroyed component.
 */
using UnityEngine;

public class GameplayTouch : MonoBehaviour {

	public GameplayManager gm;
	
	public static GameplayTouch gt;
	
	public bool canTouch = true;
	
	void Awake () {
	    gt = this;
		EnableTouch();
	}
	
	public void EnableTouch() {
		EasyTouch.On_TouchStart += OnTap;
	}
	
	public void DisableTouch() {
		EasyTouch.On_TouchStart -= OnTap;
	}
	
	private void OnTap(Gesture gesture) {
		
		if(!canTouch) {
			return;
		}
		
		if(gesture == null) {
			return;
		}
		if(gesture.pickObject == null) {
			return;
		}
		// Only objects on layer 13 are passed on.
		if(gesture.pickObject.layer != 13) {
			return;
		}
		
		AudioManager.instance.PlayRandom(AudioManager.BUTTON1, AudioManager.BUTTON6);
		gm.ReceiveButton(gesture.pickObject);
	}
	
	void OnDestroy() {
		DisableTouch();
	}
}
