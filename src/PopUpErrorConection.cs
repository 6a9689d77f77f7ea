/*
 * Connection error pop-up. Touching btnQuit quits the app, and touching btnRetry asks
 * CloudDataParser to retry. Either touch destroys the pop-up.
 */
using UnityEngine;

public class PopUpErrorConection : MonoBehaviour
 {	
	void Start()
	{
		EasyTouch.On_TouchStart += HandleOn_TouchStart;
	}

	void HandleOn_TouchStart (Gesture gesture)
	{
		if (gesture == null) 
			return;

		if (gesture.pickObject == null) 
			return;

		if (gesture.pickObject.name == "btnQuit")
		{
			Application.Quit();
			Destroy(this.gameObject);
		}

		if (gesture.pickObject.name == "btnRetry")
		{
			CloudDataParser.i.RetryConnection();
			Destroy(this.gameObject);
		}
	}

	void OnDestroy()
	{
		// Removes the handler so the static event no longer calls into a destroyed pop-up.
		EasyTouch.On_TouchStart -= HandleOn_TouchStart;
	}
}
