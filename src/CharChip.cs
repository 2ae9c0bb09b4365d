/*
 * Shows glyph idx by finding the sprite named font_ plus idx among every sprite under Resources
 * Images; if no sprite matches, the renderer gets no sprite.
 */
using System;
using UnityEngine;

public class CharChip : MonoBehaviour
{
	public void SetChar (int idx)
	{
		string nameStr = "font_"+idx;

		SpriteRenderer tSR = GetComponent<SpriteRenderer> ();
		Sprite[] tS = Resources.LoadAll<Sprite> ("Images/");
		Sprite tf = Array.Find (tS, (sprite) => { return sprite.name.Equals(nameStr); });

		tSR.sprite = tf;
	}
}
