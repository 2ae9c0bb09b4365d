/*
 * Runs a selection screen where clicking a tagged button picks a value for pbn, then blinks that
 * button, fades out and loads the next scene. Start shows the caption, starts BGM track 0 only
 * when nothing is already playing, and arms the fade-in. Update drifts the object diagonally every
 * frame and, while pbn is -1, hit-tests mouse clicks. Once pbn is set, clicks are no longer read
 * and pbc counts down from 105: the countdown drives the blink, starts the fade-out at 45 and
 * changes scene at 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LSel_ButtonCtrl : MonoBehaviour
{

    /// <summary>
    /// -1 means no button has been chosen yet. Values 0 to 8 record which tag was clicked and later
    /// pick the destination scene.
    /// </summary>
    int pbn;
    /// <summary>
    /// Frame countdown that starts at 105 and only runs after a button is chosen.
    /// </summary>
    int pbc;

    float scrx;
    float scry;
    float scrz;

    Vector2 tp;
    Collider2D col;

    /// <summary>
    /// Sprite of the clicked button, recolored by the blink. Every branch that sets pbn also sets
    /// this, so the blink never reads it before a click.
    /// </summary>
    SpriteRenderer buttonSR;

    SoundManager soundM;

    // 初期化
    void Start()
    {

        // キャプション表示
        GameObject.Find("CharParent_LSelNC").GetComponent<CharParent>().SetText(@"NUMBER SELECT", 1.0f, 1.0f, 1.0f);

        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // Checking first keeps music that carried over from the previous scene playing instead of
        // restarting it.
        if (!soundM.bgmCheck())
        {

            soundM.bgmPlay(0, 0.5f);
        }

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

        // Each axis drifts 0.01 per frame. The range -0.16 to 0.16 spans 0.32, so each axis wraps
        // about every 32 frames and the motion repeats as a loop.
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

        // z is written as 0 whatever it was before.
        transform.position = new Vector3(scrx, scry, 0);

        // Clicks are read only while nothing is chosen, so a second click cannot change the
        // destination once the countdown has started.
        if (pbn == -1)
        {

            if (Input.GetMouseButtonDown(0))
            {
                // The mouse position is converted to world space, and a 2D collider at that point
                // decides which button was hit. A click on empty space leaves col null and does
                // nothing.
                tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                col = Physics2D.OverlapPoint(tp);

                if (col != null)
                {

                    if (col.gameObject.tag == "Button_Start")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        // Tags map to pbn in this order: Start 0, Ranking 1, STest 2, BNext 3,
                        // BPrev 4, BPlay 5, SNext 6, SPrev 7, OK 8. Only OK plays sound effect 2;
                        // the rest play 1.
                        pbn = 0;
                    }

                    else if (col.gameObject.tag == "Button_Ranking")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        pbn = 1;
                    }

                    else if (col.gameObject.tag == "Button_STest")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        pbn = 2;
                    }

                    else if (col.gameObject.tag == "Button_BNext")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        pbn = 3;
                    }

                    else if (col.gameObject.tag == "Button_BPrev")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        pbn = 4;
                    }

                    else if (col.gameObject.tag == "Button_BPlay")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        pbn = 5;
                    }

                    else if (col.gameObject.tag == "Button_SNext")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        pbn = 6;
                    }

                    else if (col.gameObject.tag == "Button_SPrev")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

                        pbn = 7;
                    }

                    else if (col.gameObject.tag == "Button_OK")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(2, 0.75f);

                        pbn = 8;
                    }
                }
            }
        }

        else
        {

            pbc--;

            if (pbc > 45)
            {

                // (pbc - 45) % 10 gives a 10-frame cycle: gray when it is 9, white when it is 4.
                // For example, pbc 104 gives 59, so gray, and pbc 99 gives 54, so white. The last
                // switch is at pbc 49, which leaves the button white.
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

                // The fade-out starts with 45 frames left before the scene change.
                FadeChange.isFadeOut = true;
            }

            else if (pbc <= 0)
            {

                // Keeping the SoundManager object alive across the load lets the next scene find
                // it and, through bgmCheck, keep the current music playing.
                GameObject.DontDestroyOnLoad(GameObject.Find("SoundManager"));

                switch (pbn)
                {

                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:

                        // For values 0 to 7 the music is stopped and pbn is stored in the static
                        // Game_Main.level before the game scene loads. Only 8 returns to the
                        // title.
                        soundM.bgmStop();

                        Game_Main.level = pbn;

                        Application.LoadLevel("game");

                        break;

                    case 8:

                        Application.LoadLevel("title");

                        break;
                }
            }
        }
    }
}
