/*
 * Every frame, copies one shared color onto each listed sprite and text mesh and commits each text
 * mesh. TurnWhite sets that color back to opaque white.
 */
using UnityEngine;

public class AlphaAnimation : MonoBehaviour {

	public tk2dBaseSprite[] sprites;
	public tk2dTextMesh[] texts;
	public Color color;

	void Start(){

	}

	void Update(){

		if(sprites.Length > 0){
			foreach (tk2dBaseSprite sprite in sprites) {
				sprite.color = color;
			}		
		}

		if(texts.Length > 0){
			foreach (tk2dTextMesh text in texts) {
				text.color = color;
				text.Commit();
			}	
		}

	}

	public void TurnWhite(){
		this.color = Color.white;
	}

}
