/*
 * Appends letters one at a time to a text mesh and can clear it again.
 */
using UnityEngine;

public class HowToAnim : MonoBehaviour {

	public tk2dTextMesh txtWord;
	
	public void SetText(string letter) {
		txtWord.text += letter;
		txtWord.Commit();
	}
	
	public void CleanText() {
		txtWord.text = string.Empty;
		txtWord.Commit();
	}
}
