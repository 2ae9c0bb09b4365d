/*
 * Builds a w-by-h grid of BGChip prefab tiles under this transform, stored row-major in chipGO at
 * y*w+x. It then sets their image and tint, destroys them, shows or hides them against a window,
 * or sets their draw order. ChangeScr must run first, because every other method indexes with the
 * bgw and bgh it stores.
 */
using UnityEngine;

public class BGParent : MonoBehaviour
{
	int bgw;
	int bgh;
	/// <summary>
	/// Room for 16383 tiles, so w*h must stay within that.
	/// </summary>
	GameObject[] chipGO = new GameObject[16*1024-1];

	public void ChangeScr (int w, int h)
	{
		int i,j;

		GameObject tGO = null;

		// Destroys the old grid using the old bgw and bgh, so it has to run before they are
		// replaced; before any grid exists they are 0 and nothing happens.
		ClrBG ();

		for (i = 0; i < h; i++) {
			for (j = 0; j < w; j++) {
				GameObject pGO = Resources.Load ("Prefabs/BGChip") as GameObject;
				// Tiles sit 32 by 48 hundredths apart, e.g. row 1, column 2 is at local (0.64,
				// 0.48).
				Vector3 tpos = new Vector3 (j * 0.01f * 32, i * 0.01f * 48, 0);
				tGO = Instantiate (pGO);
				tGO.name = "BGChip_" + i + "_" + j;
				tGO.transform.parent = transform;
				tGO.transform.localPosition = tpos;
				tGO.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);

				chipGO [i * w + j] = tGO;
			}
		}

		bgw = w;
		bgh = h;
	}

	public void SetChip (int x, int y, int num, float tr, float tg, float tb)
	{
		BGChip tBGC;
		tBGC = chipGO [y * bgw + x].GetComponent<BGChip> ();
		tBGC.SetChip (num);
		chipGO [y * bgw + x].GetComponent<SpriteRenderer> ().color = new Color (tr, tg, tb, 1.0f);
	}

	public void FillChip (int sx, int sy, int ex, int ey, int num, float tr, float tg, float tb)
	{
		int i, j;

		// Both corners are inclusive: (0,0) to (1,3) fills 8 tiles.
		for (i = sy; i <= ey; i++) {
			for (j = sx; j <= ex; j++) {
				SetChip (j, i, num, tr, tg, tb);
			}
		}
	}

	public void ClrBG ()
	{
		int i, j;

		for (i = 0; i < bgh; i++) {
			for (j = 0; j < bgw; j++) {
				chipGO [i * bgw + j].SetActive (false);
				Destroy (chipGO [i * bgw + j]);
			}
		}
	}

	public void OfsBG (Vector3 pos)
	{
		int i, j;
		float oldx, oldy;
		float nowx, nowy;

		oldx = transform.position.x;
		oldy = transform.position.y;
		transform.position = pos;

		// Visibility is recomputed only when the position in hundredths, modulo 16, changes on
		// either axis. Active tiles outside x in [-1.36, 1.2) and y in [-2.16, 2.0) are then
		// hidden, and inactive ones inside are shown.
		if (Mathf.Floor(oldx*100) % 16 != Mathf.Floor(pos.x*100) % 16 ||
			Mathf.Floor(oldy*100) % 16 != Mathf.Floor(pos.y*100) % 16
		) {
			for (i = 0; i < bgh; i++) {
				for (j = 0; j < bgw; j++) {
					nowx = transform.position.x + j * 0.16f;
					nowy = transform.position.y + i * 0.16f;

					if (chipGO [i * bgw + j].gameObject.activeSelf) {
						if (nowx < -1.36f || 1.2f<=nowx || nowy < -2.16f || 2.0f<=nowy) {
							chipGO [i * bgw + j].SetActive (false);
						}
					} else {
						if (-1.36f <= nowx && nowx < 1.2f && -2.16f <= nowy && nowy < 2.0f) {
							chipGO [i * bgw + j].SetActive (true);
						}
					}
				}
			}
		}
	}

	public void PrioBG (int prio)
	{
		int i, j;

		for (i = 0; i < bgh; i++) {
			for (j = 0; j < bgw; j++) {
				chipGO [i * bgw + j].GetComponent<SpriteRenderer> ().sortingOrder = prio;
			}
		}
	}
}
