/*
 * Shows two rankings on the ranking scene and returns to the title on any click. Start labels the
 * captions, keeps or starts BGM track 0, and sets ranklc to 152 only when the active scene is
 * "ranking", otherwise to 0. While ranklc is above 0, Update steps through a timed script that
 * loads and prints each ranking, and clicks are ignored. After that, the first click plays a sound
 * and starts a 45-frame exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ranking_ButtonCtrl : MonoBehaviour
{

    int pbn;
    int pbc;

    float scrx;
    float scry;
    float scrz;

	/// <summary>
	/// Frames left in the ranking script. Each step fires on one fixed value as the count falls.
	/// </summary>
	int ranklc;

    SoundManager soundM;

    // 初期化
    void Start()
    {

        // キャプション表示
        GameObject.Find("CharParent_GameINC").GetComponent<CharParent>().SetText(@"NO", 0.5f, 0.75f, 0.75f);
		GameObject.Find("CharParent_GameIINC").GetComponent<CharParent>().SetText(@"EX", 0.5f, 0.75f, 0.5f);

        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        if (!soundM.bgmCheck())
        {

            soundM.bgmPlay(0, 0.5f);
        }

        pbn = -1;
        // Starting at 46 skips the blink the other screens use: the first countdown frame reaches
        // 45 and starts the fade-out at once.
        pbc = 46;

		if(SceneManager.GetActiveScene().name == "ranking")
		{
			ranklc = 152;
		}
		else
		{
			ranklc = 0;

		}

        FadeChange.isFadeIn = true;
    }

    // Update is called once per frame
    void Update()
    {

        scrx = transform.position.x;
        scry = transform.position.y;
        scrz = transform.position.z;

        scrx -= 0.01f;

        scry += 0.01f;

        if (scrx <= -0.16f)
        {
            scrx = 0.16f;
        }

        if (scry >= 0.16f)
        {
            scry = -0.16f;
        }

        transform.position = new Vector3(scrx, scry, 0);

		if(ranklc > 0)
		{
			ranklc--;

			// Steps are 30 frames apart. At 151 the class is set to GameI_Ranking, at 121 it is
			// fetched, and at 91 its text is copied; the same three steps run for GameII_Ranking
			// at 61, 31 and 1. Input is first read on the frame after ranklc reaches 0.
			if(ranklc == 151)
			{
				GameObject.Find("QuickRanking").GetComponent<QuickRanking> ().rankingClassName = "GameI_Ranking";
			}
				
			else if(ranklc == 121)
			{
				GameObject.Find("QuickRanking").GetComponent<QuickRanking> ().FetchRanking(null);
			}
				
			else if(ranklc == 91)
			{
				GameObject.Find("GameI_Ranking").GetComponent<Text> ().text = GameObject.Find("QuickRanking").GetComponent<QuickRanking> ().GetRankingByText();
			}
				
			else if(ranklc == 61)
			{
				GameObject.Find("QuickRanking").GetComponent<QuickRanking> ().rankingClassName = "GameII_Ranking";
			}
				
			else if(ranklc == 31)
			{
				GameObject.Find("QuickRanking").GetComponent<QuickRanking> ().FetchRanking(null);
			}
				
			else if(ranklc == 1)
			{
				GameObject.Find("GameII_Ranking").GetComponent<Text> ().text = GameObject.Find("QuickRanking").GetComponent<QuickRanking> ().GetRankingByText();
			}
		}

        else if (pbn == -1)
        {

            // Any click counts here, because no hit test is made.
            if (Input.GetMouseButtonDown(0))
            {

                soundM.sePlay(2, 0.75f);

                pbn = 0;
            }
        }

        else
        {

            pbc--;

            if (pbc == 45)
            {

                FadeChange.isFadeOut = true;
            }

            else if (pbc <= 0)
            {

                GameObject.DontDestroyOnLoad(GameObject.Find("SoundManager"));

                Application.LoadLevel("title");
            }
        }
    }
}
