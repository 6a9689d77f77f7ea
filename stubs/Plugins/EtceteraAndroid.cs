// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid): saveImageToGallery copies the file into
// Gallery/<album>/ under Application.persistentDataPath and answers whether it could; the review prompt is printed;
// scheduled notifications are kept by id in notifications.json there (they outlive the game, as alarms do).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class EtceteraAndroid
{
	static string NotesFile { get { return Path.Combine(Application.persistentDataPath, "notifications.json"); } }
	static Dictionary<int, string> Notes()
	{
		return File.Exists(NotesFile) ? JsonSerializer.Deserialize<Dictionary<int, string>>(File.ReadAllText(NotesFile)) : new Dictionary<int, string>();
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		try
		{
			string album = Path.Combine(Application.persistentDataPath, "Gallery", title);
			Directory.CreateDirectory(album);
			string copy = Path.Combine(album, title + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + Path.GetExtension(pathToPhoto));
			File.Copy(pathToPhoto, copy, true);
			Debug.Log("EtceteraAndroid.saveImageToGallery: " + copy);
			return true;
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
		{
			Debug.Log("EtceteraAndroid.saveImageToGallery failed: " + e.Message);
			return false;
		}
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		// This only logs, while the Etcetera plug-in shows a review dialog.
		Debug.Log("EtceteraAndroid.askForReviewNow: " + title + " / " + message);
	}

	/// <summary>
	/// Nothing reaches the Android notification system here. The id is the largest stored id plus
	/// one, so stored ids 1 and 4 give 5.
	/// </summary>
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		Dictionary<int, string> notes = Notes();
		int id = notes.Count == 0 ? 1 : notes.Keys.Max() + 1;
		notes[id] = title + " | " + subtitle + " | at " + DateTime.Now.AddSeconds(secondsFromNow).ToString("s");
		File.WriteAllText(NotesFile, JsonSerializer.Serialize(notes));
		Debug.Log("EtceteraAndroid.scheduleNotification #" + id + " in " + secondsFromNow + " s: " + title + " | " + subtitle);
		return id;
	}

	public static void cancelNotification(int notificationId)
	{
		Dictionary<int, string> notes = Notes();
		bool had = notes.Remove(notificationId);
		if (had) File.WriteAllText(NotesFile, JsonSerializer.Serialize(notes));
		Debug.Log("EtceteraAndroid.cancelNotification #" + notificationId + (had ? "" : ": none scheduled"));
	}
}
