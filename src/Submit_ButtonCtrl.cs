/*
 * Start shows the caption, starts BGM track 10 unless music is already playing, and arms the
 * fade-in. Update drifts the object each frame and waits for a click on Button_OK. That click
 * blinks the button from pbc 104 down to 46, starts the fade-out at 45, and at 0 stops the music
 * and loads the title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Submit_ButtonCtrl : MonoBehaviour
{

    int pbn;
    int pbc;

    float scrx;
    float scry;
    float scrz;

    Vector2 tp;
    Collider2D col;

    SpriteRenderer buttonSR;

    SoundManager soundM;

    // 初期化
    void Start()
    {

        // キャプション表示
        GameObject.Find("CharParent_SScoreNC").GetComponent<CharParent>().SetText(@"TIME SUBMIT", 1.0f, 1.0f, 1.0f);

        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // A track carried over from the previous scene is kept; track 10 starts only when nothing
        // is playing.
        if (!soundM.bgmCheck())
        {

            soundM.bgmPlay(10, 0.5f);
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

                    // Only Button_OK is handled, so clicks on any other collider are ignored.
                    if (col.gameObject.tag == "Button_OK")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(2, 0.75f);

                        pbn = 0;
                    }
                }
            }
        }

        else
        {

            pbc--;

            if (pbc > 45)
            {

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

                // Stopping here makes the title's bgmCheck return false, so the title restarts its
                // own track 0.
                soundM.bgmStop();

                GameObject.DontDestroyOnLoad(GameObject.Find("SoundManager"));

                Application.LoadLevel("title");
            }
        }
    }
}
