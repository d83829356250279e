/*
 * Shows the last run's score and the best score, both saved in PlayerPrefs by ScoreKeeper.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyScore : MonoBehaviour
{
    ScoreKeeper scoreKeeper;
    public GameObject highscore;

    // Start is called before the first frame update
    void Start()
    {
        // A key that was never saved reads as 0.
        gameObject.GetComponent<Text>().text = "Current score : " + PlayerPrefs.GetInt("Myscore").ToString();
        highscore.GetComponent<Text>().text = "High score : " + PlayerPrefs.GetInt("Highscore").ToString();
    }
}
