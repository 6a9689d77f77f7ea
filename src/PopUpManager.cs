/*
 * Tracks which one-time pop-ups have been shown, keyed by short ids, and keeps that list in an
 * encrypted Easy Save 2 file. The constructor fills allPopUps and loads the saved list. AddPopUp
 * saves at once, and ShowThisPopUp returns false for any id that is already in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUpManager
{
	public int shareTime;

	public int likeTimes;

	public List<string> allPopUps = new List<string>();
	public List<string> showedPopUps = new List<string> ();
	
	string _pathStart = "pp_db.txt?encrypt=true&tag=";
	string _pathEnd = "&password=YOUR_SAVE_PASSWORD";
		
	public PopUpManager()
	{
		allPopUps.Add ("cl");
		allPopUps.Add ("ct");
		allPopUps.Add ("ht");
		allPopUps.Add ("psf");
		allPopUps.Add ("pfl");
		allPopUps.Add ("pfbh");
		allPopUps.Add ("prs");
		allPopUps.Add ("pnw");
		allPopUps.Add ("ic");
		allPopUps.Add ("icg");
		allPopUps.Add ("icgw");
		allPopUps.Add ("lt");
		allPopUps.Add ("in");
		allPopUps.Add ("puh");
		allPopUps.Add ("pli");

		LoadData ();
	}

	public bool ShowThisPopUp(string id)
	{
		if (showedPopUps.Contains (id)) return false;

		return true;
	}

	public void AddPopUp(string id)
	{
		// Duplicates are not checked, so an id added twice is stored twice.
		showedPopUps.Add (id);

		SaveData ();
	}
	
	public void SaveData()
	{
		ES2.Save (showedPopUps, PathBuilder("pp!"));
	}
	
	public void LoadData()
	{
		if (ES2.Exists(PathBuilder("pp!")))
		{
			showedPopUps = ES2.LoadList<string>(PathBuilder ("pp!"));
		}
	}
	
	string PathBuilder(string tagName)
	{
		return _pathStart + tagName + _pathEnd;
	}
}
