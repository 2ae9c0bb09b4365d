using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Title_ButtonCtrl : MonoBehaviour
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
       GameObject.Find("Copyright").GetComponent<Text>().text = "(C) Sample Studio 2018-" + DateTime.Now.Year;
            
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // Music that kept playing through the previous scene is left running rather than
        // restarted.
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

                    // Start sets pbn to 0, Ranking to 1 and STest to 2, and all three play sound
                    // effect 1.
                    if (col.gameObject.tag == "Button_Start")
                    {

                        buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
                        soundM.sePlay(1, 0.75f);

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
                }
            }
        }

        else
        {

            pbc--;

            if (pbc > 45)
            {

                // The blink turns gray when (pbc - 45) % 10 is 9 and white when it is 4, from pbc
                // 104 down to 46.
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

                // SoundManager must outlive the load, because the next scene's controllers find it
                // by name in Start.
                GameObject.DontDestroyOnLoad(GameObject.Find("SoundManager"));

                switch (pbn)
                {

                    case 0:

                        Application.LoadLevel("lsel");

                        break;

                    case 1:

                        Application.LoadLevel("ranking");

                        break;

                    case 2:

                        // Only the sound-test path stops the music here; lsel and ranking keep it
                        // playing through their own bgmCheck.
                        soundM.bgmStop();

                        Application.LoadLevel("stest");

                        break;
                }
            }
        }
    }
}
