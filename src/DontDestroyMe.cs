/*
 * Keeps its GameObject alive across scene loads, then removes only this component.
 */
using UnityEngine;

public class DontDestroyMe : MonoBehaviour {
   private void Awake() {
		DontDestroyOnLoad(gameObject);
		Destroy(this);
	}
}
