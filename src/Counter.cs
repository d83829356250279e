/*
 * Scores a colour-matched hit. When a projectile tagged LowProjectile enters an enemy's trigger
 * with the same colour, it plays the shared sound, removes both objects and passes 100 points to
 * ScoreKeeper. Any other trigger contact turns both colliders solid and changes the projectile's
 * speed.
 */
using UnityEngine;

public class Counter : MonoBehaviour
{
    private ScoreKeeper scoreKeeper;
    private int scoreValue; int scoreMark = 100; GameObject sound;

    // Start is called before the first frame update
    void Start()
    {
        scoreKeeper = GameObject.Find("Score").GetComponent<ScoreKeeper>();
        sound = GameObject.Find("Sound");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if (gameObject.CompareTag("LowProjectile") && other.gameObject.CompareTag("Enemy Objects") 
            && gameObject.GetComponentInChildren<MeshRenderer>().sharedMaterial.color == other.gameObject.GetComponent<MeshRenderer>().material.color)
        { 
            scoreValue = scoreMark;
            sound.GetComponent<AudioSource>().Play();
            Destroy(other.gameObject);
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so this call still runs.
            scoreKeeper.Score(scoreValue);
        }
        else
        {
            gameObject.GetComponent<Collider>().isTrigger = false;
            other.gameObject.GetComponent<Collider>().isTrigger = false;
            gameObject.GetComponent<ProjectileController>().speed = 100;
        }
    }
}
