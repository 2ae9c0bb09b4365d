/*
 * Runs a sound test where buttons step through BGM and sound-effect numbers and play them, and an
 * OK button leaves for the title. Start labels the screen, stops any BGM and shows both numbers as
 * two digits. Update drifts the object every frame and, while pbn is -1, hit-tests clicks. Every
 * button except OK acts at once. Only OK sets pbn, which starts the same 105-frame blink, fade and
 * load countdown used on the other screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class STest_ButtonCtrl : MonoBehaviour
{

    /// <summary>
    /// Ranges from 0 to 11 on screen. 0 means silence, and 1 to 11 map to SoundManager BGM indices
    /// 0 to 10.
    /// </summary>
    int bgmtrack;
    /// <summary>
    /// Ranges from 0 to 5 and is used directly as the sound-effect index.
    /// </summary>
    int setrack;

    float scrx;
    float scry;
    float scrz;

    int pbn;
    int pbc;

    Vector2 tp;
    Collider2D col;

    CharParent charPBGM;
    CharParent charPSE;

    SpriteRenderer buttonSR;

    SoundManager soundM;

    // 初期化
    void Start()
    {

        // キャプション表示
        GameObject.Find("CharParent_STestNC").GetComponent<CharParent>().SetText(@"SOUND TEST", 1.0f, 1.0f, 1.0f);
		GameObject.Find("CharParent_BGMNC").GetComponent<CharParent>().SetText(@"BGM", 0.5f, 0.5f, 0.75f);
		GameObject.Find("CharParent_SENC").GetComponent<CharParent>().SetText(@"SE", 0.75f, 0.5f, 0.5f);


        charPBGM = GameObject.Find("CharParent_BGMTrack").GetComponent<CharParent>();
        charPSE = GameObject.Find("CharParent_SETrack").GetComponent<CharParent>();


        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // Music carried over from the previous screen is stopped so the test starts silent.
        soundM.bgmStop();


        bgmtrack = 0;
        setrack = 0;

        // D2 pads to two digits, so track 3 shows as 03.
        charPBGM.SetText(bgmtrack.ToString("D2"), 1, 1, 1);
        charPSE.SetText(setrack.ToString("D2"), 1, 1, 1);

        pbn = -1;
        pbc = 105;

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

        if (pbn == -1)
        {

            if (Input.GetMouseButtonDown(0))
            {

                tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                col = Physics2D.OverlapPoint(tp);

                if (col != null)
                {

                    if (col.gameObject.tag == "Button_OK")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(2, 0.75f);

                        pbn = 0;
                    }


                    else if (col.gameObject.tag == "Button_BNext")
                    {

                        // Wraps from 11 forward to 0.
                        bgmtrack = (bgmtrack + 1) % 12;
                        charPBGM.SetText(bgmtrack.ToString("D2"), 1, 1, 1);
                    }

                    else if (col.gameObject.tag == "Button_BPrev")
                    {

                        // Adding 11 instead of subtracting 1 keeps the value non-negative, because
                        // C# % keeps the sign of the left operand. So 0 becomes (0 + 11) % 12 = 11
                        // rather than -1.
                        bgmtrack = (bgmtrack + 11) % 12;
                        charPBGM.SetText(bgmtrack.ToString("D2"), 1, 1, 1);
                    }

                    else if (col.gameObject.tag == "Button_BPlay")
                    {

                        // Shown number 0 stops the music. Number n plays index n - 1, so 11 plays
                        // index 10.
                        if (bgmtrack == 0)
                        {

                            soundM.bgmStop();
                        }

                        else
                        {

                            soundM.bgmPlay(bgmtrack - 1, 0.5f);
                        }
                    }

                    else if (col.gameObject.tag == "Button_SNext")
                    {

                        setrack = (setrack + 1) % 6;
                        charPSE.SetText(setrack.ToString("D2"), 1, 1, 1);
                    }

                    else if (col.gameObject.tag == "Button_SPrev")
                    {

                        // Same wrap as the BGM number but over 6 values, so 0 goes to 5.
                        setrack = (setrack + 5) % 6;
                        charPSE.SetText(setrack.ToString("D2"), 1, 1, 1);
                    }

                    else if (col.gameObject.tag == "Button_SPlay")
                    {

                        soundM.sePlay(setrack, 0.75f);
                    }
                }
            }
        }

        else
        {

            pbc--;

            if (pbc > 45)
            {

                // Gray when (pbc - 45) % 10 is 9 and white when it is 4, so the button ends white
                // at pbc 49.
                if ((pbc - 45) % 10 == 9)
                {

                    // 灰色
                    buttonSR.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                }

                else if ((pbc - 45) % 10 == 4)
                {

                    // 白色
                    buttonSR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
            }

            else if (pbc == 45)
            {

                FadeChange.isFadeOut = true;
            }

            else if (pbc <= 0)
            {

                // BGM is stopped before leaving so the title's bgmCheck finds nothing playing and
                // starts track 0 itself.
                soundM.bgmStop();

                GameObject.DontDestroyOnLoad(GameObject.Find("SoundManager"));

                Application.LoadLevel("title");
            }
        }
    }
}
