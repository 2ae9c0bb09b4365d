/*
 * Start fetches the ranking. Update counts frames to fade in on frame 1, fade out at 200 and load
 * the title at 240, which gives the fade-out 40 frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RogoTimer : MonoBehaviour
{

	int rogocnt;

    // 初期化
    void Start()
    {

		GameObject.Find("QuickRanking").GetComponent<QuickRanking> ().FetchRanking(null);

		rogocnt = 0;
    }

    // Update is called once per frame
    void Update()
    {

		rogocnt++;


		if(rogocnt == 1)
		{

			FadeChange.isFadeIn = true;
		}
		else if(rogocnt == 200)
		{
			FadeChange.isFadeOut = true;
		}
		else if(rogocnt == 240)
		{
			Application.LoadLevel("title");
		}
    }
}
