/*
 * Controls one letter tile. FillChar stores and shows a character and plays the intro clip, while
 * isTouched and the sprite tint record whether the tile has been used. DisableButton and
 * EnableButton switch that state, and the first-letter marker is toggled separately.
 */
using UnityEngine;

public class CharButton : MonoBehaviour {
	public tk2dTextMesh letter;
	public char character;
	public GameObject firstLetter;
	public tk2dBaseSprite sprite;
	public bool isTouched;
	public Color touchedColor;

	public void FillChar(char a)
	{
		character = a;
		letter.text = a.ToString();
		letter.Commit();
		this.animation.Play("CharButtonIn");
	}

	public void DisableButton()
	{
		isTouched = true;
		sprite.color = touchedColor;
		this.animation.Play("CharButtonTouched");
	}

	public void EnableButton()
	{
		isTouched = false;
		sprite.color = Color.white;
		this.animation.Play("CharButtonEnableIt");
	}

	public void SetFirstLetter()
	{
		this.animation.Play("CharButtonEnableIt");
		firstLetter.SetActive(true);
	}

	public void SetOutFirstLetter()
	{
		firstLetter.SetActive(false);
	}
}
