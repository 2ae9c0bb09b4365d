/*
 * Start picks the ranking class from the scene name, fetches it and shows Game_Main.timer as
 * minutes, seconds and tenths. NSend saves the typed name with that time once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Submit_NameSend : MonoBehaviour {

	bool submitf;

	string playerName;

	InputField nameIF;
	Text yscoreT;

	QuickRanking rankQR;

	// Use this for initialization
	void Start () {

		nameIF = GameObject.Find("NameSpace").GetComponent<InputField> ();
		yscoreT = GameObject.Find ("YourScore").GetComponent<Text>();

		rankQR = GameObject.Find ("QuickRanking").GetComponent<QuickRanking>();

		if(SceneManager.GetActiveScene().name == "submiti")
		{
			rankQR.rankingClassName = "GameI_Ranking";
		}

		else
		{
			rankQR.rankingClassName = "GameII_Ranking";
		}

		rankQR.FetchRanking(null);

		// timer counts 60 per second. For 4000: 4000 / 3600 = 1 minute, 400 / 60 = 6 shown as 06,
		// and 40 / 6 = 6 tenths, giving 1分06秒6.
		yscoreT.text = "あなたの記録 : " + (Game_Main.timer/3600) + "分" + ((Game_Main.timer%3600)/60).ToString("D2") + "秒"	+ ((Game_Main.timer%60)/6);


		submitf = false;
		
	}
	
	public void NSend() {

		// submitf lets only the first call save; later calls do nothing.
		if (!submitf) {
			submitf = true;

			playerName = nameIF.text;

			rankQR.SaveRanking (playerName, Game_Main.timer, null);
		}
	
	}
}
