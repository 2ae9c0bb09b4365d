/*
 * Draws a string as a row of glyph tiles 0.08 local units apart under this transform. It reuses
 * existing children and instantiates CharChip prefabs only for positions past them. SetText
 * recolors each tile it uses and leaves children beyond the text unchanged, while ClrText destroys
 * every child.
 */
using System;
using UnityEngine;

public class CharParent : MonoBehaviour
{
	static string glyphTable = " !\"#$%&'()*+,-./0123456789:;<=>?"+
							"@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_"+
							"`｡｢｣､･ｦｧｨｩｪｫｬｭｮｯ"+
							"ｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏ"+
							"ﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝﾞﾟ";

	public void SetText (string text, float tr, float tg, float tb)
	{
		int i = 0;

		foreach (char t in text) {
			GameObject tGO = null;
			// Child i always shows character i, so a repeat call overwrites the tiles in place.
			if (i < transform.childCount) {
				tGO = transform.GetChild (i).gameObject;
			} else {
				GameObject pGO = Resources.Load ("Prefabs/CharChip") as GameObject;
				Vector3 tpos = new Vector3 (i * 0.01f * 8, 0, 0);
				tGO = Instantiate (pGO);
				tGO.transform.parent = transform;
				tGO.transform.localPosition = tpos;
				tGO.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
			}

			// The glyph number is the character's position in glyphTable; a character not in it
			// gives -1.
			int v = glyphTable.IndexOf (t);
			CharChip tCC = tGO.GetComponent<CharChip>();
			tCC.SetChar (v);
			tGO.GetComponent<SpriteRenderer> ().color = new Color (tr, tg, tb, 1.0f);

			i++;
		}
	}

	public void ClrText ()
	{
		foreach (Transform child in gameObject.transform) {
			Destroy (child.gameObject);
		}
	}
}
