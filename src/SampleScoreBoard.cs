/*
 * Fills the score board scene: Start shows QuickRanking's ranking text and requests the player
 * count, whose callback writes it to playerCounter, and BackToMainGame loads SampleGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SampleScoreBoard : MonoBehaviour
{
    public Text scoreBoardText;
	public Text playerCounter;

	void Start()
    {
        scoreBoardText.text = QuickRanking.Instance.GetRankingByText();
		QuickRanking.Instance.FetchPlayerCount (SetPlayerCounter);
    }

	void SetPlayerCounter() {
		playerCounter.text = "Total Player Count: " + QuickRanking.Instance.PlayerCount.ToString ();	
	}

    public void BackToMainGame()
    {
		SceneManager.LoadScene("SampleGame");
    }
}
