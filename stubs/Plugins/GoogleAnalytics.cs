// Stand-in for the Google Analytics plug-in for Unity (GoogleAnalytics): the instance is made on first use and
// prints each hit it is asked to send.
using UnityEngine;

public class GoogleAnalytics
{
	static GoogleAnalytics _instance;
	public static GoogleAnalytics instance { get { return _instance ?? (_instance = new GoogleAnalytics()); } }

	public void LogScreen(string title) { Debug.Log("GoogleAnalytics screen: " + title); }
}
