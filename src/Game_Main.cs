/*
 * Runs one round of a card-pairs game. Start sizes the board from the static level, deals every
 * pair value onto two tiles and shows them face down through BGParent. Update then drives the
 * state held in gamef: 0 counts down after the fade-in, 1 waits for two picks, 2 pauses and judges
 * the pair, and 3 waits for the OK button after a clear. Holding the pause button during play
 * quits to the title.
 */
using UnityEngine;

public class Game_Main : MonoBehaviour
{
	public static int gamef;
	public static int gamec;
	/// <summary>
	/// quitc counts the frames the pause button has been held; quitf is set once the hold passes 60
	/// frames, and from then on all game logic is skipped.
	/// </summary>
	public static int quitc;
	public static bool quitf;

	public static bool clk;

	int pbn;
	int pbc;
	Vector2 tp;
	Collider2D col;
	SpriteRenderer buttonSR;

	/// <summary>
	/// Per tile, row-major as i*cardw+j: cardf true means the tile can't be picked, and cards holds
	/// its pair value, which becomes -1 once matched. 240 fits the 15-by-16 board.
	/// </summary>
	public static bool[] cardf = new bool[240];
	public static int[] cards = new int[240];

	public static int cardc;

	public static int level;
	public static int ofsx;
	public static int ofsy;
	public static int cardw;
	public static int cardh;
	public static float scale;

	public static int timer;

	public static int[] flipdx = new int[2];
	public static int[] flipdy = new int[2];

	public static int[] putdf = new int[120];

	GameObject[] btnGO = new GameObject[2];
	CharParent scoreCP;
	BGParent mainBGP;
	SoundManager soundM;

	void Start ()
	{
		int i,j;
		int temp = 0;

		GameObject.Find("CharParent_TimerNC").GetComponent<CharParent>().SetText("TIMER:", 1,1,1);

		btnGO[0] = GameObject.Find("Button_Pause");
		btnGO[1] = GameObject.Find("Button_Back");
		scoreCP = GameObject.Find("CharParent_Timer").GetComponent<CharParent>();
		mainBGP = GameObject.Find("BGParent_Main").GetComponent<BGParent>();
		soundM = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();

		btnGO[1].SetActive(false);

		// Board size, offset in unscaled hundredths and scale for each level; levels 6 and 7 share
		// the same board.
		switch (level) {
		case 0:
			ofsx=-32; ofsy=-100; cardw=2; cardh=4; scale=2.0f;
			break;
		case 1:
			ofsx=-48; ofsy=-100; cardw=3; cardh=4; scale=2.0f;
			break;
		case 2:
			ofsx=-64; ofsy=-120; cardw=4; cardh=5; scale=1.5f;
			break;
		case 3:
			ofsx=-96; ofsy=-144; cardw=6; cardh=6; scale=1.0f;
			break;
		case 4:
			ofsx=-112; ofsy=-200; cardw=7; cardh=8; scale=1.0f;
			break;
		case 5:
			ofsx=-192; ofsy=-192; cardw=12; cardh=8; scale=0.5f;
			break;
		case 6:
		case 7:
			ofsx=-240; ofsy=-400; cardw=15; cardh=16; scale=0.5f;
			break;
		}
		cardc = cardw * cardh;

		for (i = 0; i < 2; i++) {
			flipdx [i] = -1;
			flipdy [i] = -1;
		}
		for (i = 0; i < 120; i++) {
			putdf [i] = 0;
		}
		// Every flag starts true so tiles outside this board stay unpickable; the deal below
		// clears the flags of the tiles in use.
		for (i = 0; i < 240; i++) {
			cardf [i] = true;
		}

		for (i = 0; i < cardh; i++) {
			for (j = 0; j < cardw; ) {
				// Draws values in [0, cardc/2) and retries any value already dealt twice. Every
				// board has an even tile count, so each value lands on exactly two tiles; level 0,
				// for example, deals values 0 to 3 onto its 8 tiles.
				temp = Random.Range (0, cardc / 2);
				if (putdf [temp] < 2) {
					putdf [temp]++;
					cardf [i * cardw + j] = false;
					cards [i * cardw + j] = temp;
					j++;
				}
			}
		}

		mainBGP.ChangeScr (cardw, cardh);
		mainBGP.gameObject.transform.localScale = new Vector3 (scale, scale, 8.0f);
		mainBGP.OfsBG (new Vector3 (ofsx * scale * 0.01f, ofsy * scale * 0.01f));
		// Level 7 uses face-down image 241 and shows face-up values offset by 121; other levels
		// use 120 and the raw value.
		if (level == 7) {
			mainBGP.FillChip (0, 0, cardw - 1, cardh - 1, 241, 1.0f, 1.0f, 1.0f);
		} else {
			mainBGP.FillChip (0, 0, cardw - 1, cardh - 1, 120, 1.0f, 1.0f, 1.0f);
		}

		timer=0;
		// timer counts frames. The text shows digits of minutes, seconds and tenths when a frame
		// is 1/60 s; for example, 4000 frames give 01'06"6.
		scoreCP.SetText((timer%216000/36000)+""+
						(timer%36000/3600)+"'"+
						(timer%3600/600)+""+
						(timer%600/60)+"\""+
						(timer%60/6), 1,1,1);

		// gamec starts at 161 so the first countdown frame reaches 160 and shows 3; pbn of -1
		// means OK hasn't been pressed yet.
		pbn=-1; pbc=105;
		gamef=0; gamec=161;
		quitc=0; quitf=false;

		FadeChange.isFadeIn = true;


	}

	void Update ()
	{
		clk = false;
		if (Input.GetMouseButtonDown (0)) {
			tp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			col = Physics2D.OverlapPoint (tp);
			if (gamef == 1 || gamef == 2) {
				if (col != null) {
					if (col.gameObject == btnGO[0]) {
						if (!quitf) {
							quitc++;
							if (quitc % 10 == 1) {
								soundM.sePlay (0, 0.375f);
							}
						}
					} else {
						clk = true;
					}
				} else {
					clk = true;
				}
			} else {
				clk = true;
			}
		} else {
			clk = true;
		}

		if (!quitf) {
			if (quitc > 0) {
				// While the button is held, the beep repeats every 10 frames (quitc 1, 11, 21...).
				// Passing 60 frames starts the fade-out and the quit, and releasing the button
				// earlier resets the hold.
				if (Input.GetMouseButton (0)) {
					quitc++;
					if (quitc % 10 == 1) {
						soundM.sePlay (0, 0.375f);
					}
					if (quitc > 30*2) {
						soundM.sePlay (2, 0.75f);
						quitf = true;
						FadeChange.isFadeOut = true;
					}
				} else {
					quitc = 0;
				}
			}
		}

		if (!quitf) {
			int i, j;

			if (gamef == 1 || gamef == 2) {
				timer++;
				if (timer % 6 == 0) {
					scoreCP.SetText ((timer % 216000 / 36000) + "" +
					(timer % 36000 / 3600) + "'" +
					(timer % 3600 / 600) + "" +
					(timer % 600 / 60) + "\"" +
					(timer % 60 / 6), 1, 1, 1);
				}
			}

			if (gamef == 0) {
				// The countdown waits for the fade-in to end, then shows 3, 2, 1 and START! 40
				// frames apart, and at 0 starts the level's music.
				if (!FadeChange.isFadeIn) {
					gamec--;
					if (gamec == 160) {
						soundM.sePlay (0, 0.75f);
						GameObject.Find ("CharParent_CountD").transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
						GameObject.Find ("CharParent_CountD").GetComponent<CharParent> ().SetText ("3", 0, 0.75f, 0.75f);
					} else if (gamec == 120) {
						soundM.sePlay (0, 0.75f);
						GameObject.Find ("CharParent_CountD").transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
						GameObject.Find ("CharParent_CountD").GetComponent<CharParent> ().SetText ("2", 0, 0.75f, 0.75f);
					} else if (gamec == 80) {
						soundM.sePlay (0, 0.75f);
						GameObject.Find ("CharParent_CountD").transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
						GameObject.Find ("CharParent_CountD").GetComponent<CharParent> ().SetText ("1", 0, 0.75f, 0.75f);
					} else if (gamec == 40) {
						soundM.sePlay (1, 0.75f);
						GameObject.Find ("CharParent_CountD").transform.position = new Vector3 (-0.4f, 0.0f, 0.0f);
						GameObject.Find ("CharParent_CountD").GetComponent<CharParent> ().SetText ("START!", 0, 0.75f, 0.75f);
					} else if (gamec <= 0) {
						GameObject.Find ("CharParent_CountD").GetComponent<CharParent> ().ClrText ();
                        soundM.bgmPlay (level + 1, 0.5f);
						gamef = 1;
					}
				}
			}

			else if (gamef == 1) {
				if (Input.GetMouseButtonDown (0)) {
					tp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					// Maps the click to a tile by taking hundredths, subtracting the scaled offset
					// and dividing by the scaled 32-by-48 tile. On level 0, (0,0) gives column
					// 64/64=1 and row 200/96, floored to 2.
					j = (int)Mathf.Floor ((tp.x*100f - ofsx*scale) / scale / 32f);
					i = (int)Mathf.Floor ((tp.y*100f - ofsy*scale) / scale / 48f);
					if (0 <= j && j < cardw && 0 <= i && i < cardh && !cardf [i * cardw + j]) {
						soundM.sePlay (3, 0.75f);
						// A flipdx[0] of -1 means no card is face up yet. The second pick sets
						// gamec to 21, so the pair is judged on the next frame, when gamec reaches
						// 20.
						if (flipdx [0] == -1) {
							flipdx [0] = j;
							flipdy [0] = i;
							cardf [i * cardw + j] = true;
							if (level == 7) {
							mainBGP.SetChip (j, i, cards [i * cardw + j] + 121, 1.0f, 1.0f, 1.0f);
							} else {
							mainBGP.SetChip (j, i, cards [i * cardw + j], 1.0f, 1.0f, 1.0f);
							}
						} else {
							flipdx [1] = j;
							flipdy [1] = i;
							cardf [i * cardw + j] = true;
							if (level == 7) {
							mainBGP.SetChip (j, i, cards [i * cardw + j] + 121, 1.0f, 1.0f, 1.0f);
							} else {
							mainBGP.SetChip (j, i, cards [i * cardw + j], 1.0f, 1.0f, 1.0f);
							}
							gamec = 20+1;
							gamef = 2;
						}
					}
				}
			}

			else if (gamef == 2) {
				gamec--;
				if (gamec == 20) {
					// On a match, both values become -1 and both tiles stay unpickable. On a miss,
					// a sound plays and gamec runs down 20 more frames before the two cards turn
					// back.
					if (cards [flipdy [0] * cardw + flipdx [0]] == cards [flipdy [1] * cardw + flipdx [1]]) {
						soundM.sePlay (4, 0.75f);
						cards [flipdy [0] * cardw + flipdx [0]] = -1;
						cards [flipdy [1] * cardw + flipdx [1]] = -1;

						cardc -= 2;

						for (i = 0; i < 2; i++) {
							flipdx [i] = -1;
							flipdy [i] = -1;
						}

						gamec = 0;

						// cardc drops by 2 per match, so it reaches 0 once every pair is found.
						if (cardc <= 0) {
							GameObject.Find ("CharParent_CountD").transform.position = new Vector3 (-0.48f, 0.32f, 0.0f);
							GameObject.Find ("CharParent_CountD").GetComponent<CharParent> ().SetText ("CLEAR!!", 0.75f, 0.75f, 0.0f);
							btnGO [1].SetActive (true);
							if (level == 6 || level == 7) {
								soundM.bgmPlay (10, 0.5f);
							} else {
								soundM.bgmPlay (9, 0.5f);
							}

							pbn = -1;
							pbc = 105;
							gamef = 3;
						} else {
							gamef = 1;
						}
					} else {
						soundM.sePlay (5, 0.75f);
					}
				} else if (gamec <= 0) {
					cardf [flipdy [0] * cardw + flipdx [0]] = false;
					cardf [flipdy [1] * cardw + flipdx [1]] = false;
					if (level == 7) {
						mainBGP.SetChip (flipdx [0], flipdy [0], 241, 1.0f, 1.0f, 1.0f);
						mainBGP.SetChip (flipdx [1], flipdy [1], 241, 1.0f, 1.0f, 1.0f);
					} else {
						mainBGP.SetChip (flipdx [0], flipdy [0], 120, 1.0f, 1.0f, 1.0f);
						mainBGP.SetChip (flipdx [1], flipdy [1], 120, 1.0f, 1.0f, 1.0f);
					}

					for (i = 0; i < 2; i++) {
						flipdx [i] = -1;
						flipdy [i] = -1;
					}

					gamec = 0;

					gamef = 1;
				}
			}

			else if (gamef == 3) {
				if (pbn==-1) {
					if (Input.GetMouseButtonDown (0)) {
						tp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
						col = Physics2D.OverlapPoint (tp);
						if (col != null && col.gameObject.tag=="Button_OK") {
							buttonSR = col.gameObject.GetComponent<SpriteRenderer>();
							soundM.sePlay(2, 0.75f);
							pbn=1;
						}
					}
				} else {
					// pbc runs down from 105. Above 45 the button blinks, turning gray at
					// (pbc-45)%10 of 9 and white at 4; at 45 the fade-out starts, and at 0 the
					// next scene loads.
					pbc--;
					if ( 45 < pbc ) {
						if ((pbc-45)%10==9) {
							buttonSR.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
						} else if ((pbc-45)%10==4) {
							buttonSR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
						}
					} else if ( 45 == pbc ) {
						FadeChange.isFadeOut = true;
					} else if ( pbc<=0 ) {
						// SoundManager survives the load. Levels 6 and 7 go to their own scenes
						// with the music still playing, and other levels stop it and return to the
						// title.
						DontDestroyOnLoad(GameObject.Find("SoundManager"));
						
						if(level == 6) {
							Application.LoadLevel("submiti");
						} else if(level == 7) {
							Application.LoadLevel("submitii");
						} else {
							soundM.bgmStop ();
							Application.LoadLevel("title");
						}
						

					}
				}
			}

		}

		// After a quit, the title loads only once FadeChange.isFadeOut is false again.
		if ( quitf && !FadeChange.isFadeOut ) {
			DontDestroyOnLoad(GameObject.Find("SoundManager"));

			soundM.bgmStop ();
			
			Application.LoadLevel("title");
		}
	}
}
