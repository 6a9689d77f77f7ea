/*
 * Sends the screen manager to its initial menu when play starts.
 */
using UnityEngine;

public class Testgameplay : MonoBehaviour {
	
	void Start ()
	{
		GameCenter.i.ScreenManager.GoToDestination(GameCenter.i.ScreenManager.INIT_MENU);
	}
}
