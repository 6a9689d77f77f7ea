/*
 * Fills a photo, and optionally a name, from the linked account when Start runs, following the two
 * flags; with both set, the photo is requested twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserDisplay : MonoBehaviour {
	public bool photoOnly = false;
	public bool photoAndName = false;

	public GameObject userPicture;
	public tk2dTextMesh txtName;
	
	private GameCenter g = GameCenter.i;

	public void Start() {
		if (photoOnly) {	FillPhoto(); }
		if (photoAndName) {FillPhotoAndName();}
	}

	public void FillPhotoAndName() {
		g.AccountsHandler.GetPhoto(GetPicCallback);
		// Only a Facebook id shows the stored name.
		if (g.UserInfo.FacebookId != null) {
			txtName.text = NameCutter(g.UserInfo.ShowableName);
		} else {
			txtName.text = "Terry";
		}
		txtName.Commit();
	}

	public void FillPhoto() {
		g.AccountsHandler.GetPhoto(GetPicCallback);
	}

	private void GetPicCallback(Texture2D photo) {
		if (photo == null) {
			return;
		}
		userPicture.SetActive(true);
		userPicture.renderer.material.mainTexture = photo;
	}
	
	private string NameCutter(string name) {
		if (name.Length >= 20) {
			// A name of 20 or more characters keeps its first 10, so 25 characters become 10
			// followed by "...".
			return name.Remove(10, name.Length-10) + "...";
		}
		return name;
	}
}
