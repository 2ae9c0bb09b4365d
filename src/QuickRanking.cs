using System;
using System.Collections.Generic;
using UnityEngine;
using NCMB;

/// <summary>
/// Keeps the ten best records of one NCMB class, the lowest time first (a score is Game_Main.timer
/// in frames), and that class's record count. Lives on the object QuickRanking, across scene loads.
/// </summary>
public class QuickRanking : MonoBehaviour
{
	public static QuickRanking Instance;

	public string rankingClassName = "GameI_Ranking";

	public int PlayerCount;

	List<NCMBObject> rankingList = new List<NCMBObject> ();

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void FetchRanking (Action callback)
	{
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject> (rankingClassName);
		query.OrderByAscending ("score");
		query.Limit = 10;
		query.FindAsync ((List<NCMBObject> objList, NCMBException e) => {
			if (e != null) {
				Debug.Log ("FetchRanking: " + e.Message);
			} else {
				rankingList = objList;
			}
			if (callback != null) {
				callback ();
			}
		});
	}

	/// <summary>
	/// One line a record: rank, name and the time as the submit screen shows it, e.g. 2分01秒0.
	/// </summary>
	public string GetRankingByText ()
	{
		string text = "";

		for (int i = 0; i < rankingList.Count; i++) {
			int timer = Convert.ToInt32 (rankingList [i] ["score"]);
			text += (i + 1) + ". " + rankingList [i] ["name"] + " " + (timer / 3600) + "分" + ((timer % 3600) / 60).ToString ("D2") + "秒" + ((timer % 60) / 6) + "\n";
		}

		return text;
	}

	public void SaveRanking (string name, int score, Action callback)
	{
		NCMBObject record = new NCMBObject (rankingClassName);
		record ["name"] = name;
		record ["score"] = score;
		record.SaveAsync ((NCMBException e) => {
			if (e != null) {
				Debug.Log ("SaveRanking: " + e.Message);
			}
			if (callback != null) {
				callback ();
			}
		});
	}

	public void FetchPlayerCount (Action callback)
	{
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject> (rankingClassName);
		query.CountAsync ((int count, NCMBException e) => {
			if (e != null) {
				Debug.Log ("FetchPlayerCount: " + e.Message);
			} else {
				PlayerCount = count;
			}
			if (callback != null) {
				callback ();
			}
		});
	}
}
