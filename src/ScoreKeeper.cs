/*
 * Adds points to a running total, shows the total on this object's Text and saves it as Myscore,
 * updating Highscore when it is beaten.
 */
using UnityEngine.UI;
using UnityEngine;

public class ScoreKeeper : MonoBehaviour
{
    public int score;
    Text scoreText;

    // Start is called before the first frame update
    void Start()
    {
        scoreText = GetComponent<Text>();
    }

    public void Score(int points)
    {
        score += points;
        scoreText.text = score.ToString();
        PlayerPrefs.SetInt("Myscore", score);
        // A tie leaves Highscore unchanged.
        if (score > PlayerPrefs.GetInt("Highscore"))
        {
            PlayerPrefs.SetInt("Highscore", score);
        }
    }
}
