using UnityEngine;

/// <summary>
/// The full-screen fade: while isFadeIn its sprite goes from opaque to clear, while isFadeOut from
/// clear to opaque, 0.05 a frame; each flag is cleared when its fade is done.
/// </summary>
public class FadeChange : MonoBehaviour
{
	public static bool isFadeIn;
	public static bool isFadeOut;

	SpriteRenderer fadeSR;

	void Start ()
	{
		fadeSR = GetComponent<SpriteRenderer> ();
	}

	void Update ()
	{
		Color tc = fadeSR.color;

		if (isFadeIn) {
			tc.a -= 0.05f;
			if (tc.a <= 0.0f) {
				tc.a = 0.0f;
				isFadeIn = false;
			}
		} else if (isFadeOut) {
			tc.a += 0.05f;
			if (tc.a >= 1.0f) {
				tc.a = 1.0f;
				isFadeOut = false;
			}
		}

		fadeSR.color = tc;
	}
}
