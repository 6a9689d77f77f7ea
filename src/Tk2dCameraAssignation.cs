/*
 * Makes this object's tk2dCamera inherit the main camera's tk2dCamera settings on Awake, then
 * removes this component.
 */
using UnityEngine;

public class Tk2dCameraAssignation : MonoBehaviour {
	private tk2dCamera _specialCam;
	

	private void Awake () {
		_specialCam = GetComponent<tk2dCamera>();
		if (_specialCam != null) {
			_specialCam.InheritConfig = Camera.main.GetComponent<tk2dCamera>();
		} else {
			Debug.Log("Special Cam is null");
		}

		Destroy(this);
	}
}
