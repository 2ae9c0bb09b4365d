/*
 * Shows card image idx by finding the sprite named game_card_ plus idx among every sprite under
 * Resources Images; if no sprite matches, the renderer gets no sprite.
 */
using System;
using UnityEngine;

public class BGChip : MonoBehaviour
{
	public void SetChip (int idx)
	{
		string nameStr = "game_card_"+idx;

		SpriteRenderer tSR = GetComponent<SpriteRenderer> ();
		Sprite[] tS = Resources.LoadAll<Sprite> ("Images/");
		Sprite tf = Array.Find (tS, (sprite) => { return sprite.name.Equals(nameStr); });

		tSR.sprite = tf;
	}
}
