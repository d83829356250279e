/*
 * Drives one falling enemy. It takes the level speed multiplier set by the spawner, then picks a
 * random fall speed, a random spin and one of three colours. Each physics step it falls and spins.
 * Reaching a y of 0 destroys it and adds 5 to the health slider, and the End scene loads once the
 * slider reaches 100.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
    float speed; Rigidbody rigidBody;
    float shapeRotate1;
    float shapeRotate2;
    float shapeRotate3;
    float levelSpeed;

    private Slider healthSlider;

    public float nextLevel;
    private Color shapeColor;




    // Start is called before the first frame update
    void Start()
    {
        // GameController writes nextLevel on the prefab before instantiating, so each enemy keeps
        // the level it was spawned at.
        levelSpeed = nextLevel;
        healthSlider = FindObjectOfType<Slider>();
        rigidBody = GetComponent<Rigidbody>();
        speed = Random.Range(50f, 80f);
        shapeRotate1 = Random.Range(-400f, 400f);
        shapeRotate2 = Random.Range(-400f, 400f);
        shapeRotate3 = Random.Range(-400f, 400f); 

        // Upper bound is exclusive, so colorRoll is 1, 2 or 3.
        int colorRoll = Random.Range(1, 4);
        if (colorRoll == 1)
        {
            shapeColor = Color.green;
        } else if (colorRoll == 2)
        {
            shapeColor = Color.red;
        }
        else if (colorRoll == 3)
        {
            shapeColor = Color.blue;
        }
        GetComponent<MeshRenderer>().material.color = shapeColor;

        
    }

    private void FixedUpdate()
    {
        // For example, speed 60, levelSpeed 1.2 and a 0.02 step give a downward velocity of 1.44.
        rigidBody.velocity = new Vector2(0, (-speed * levelSpeed) * Time.deltaTime);
        transform.Rotate(shapeRotate1 * Time.deltaTime, shapeRotate2 * Time.deltaTime, shapeRotate3 * Time.deltaTime);
        // Checked every physics step; IsInvoking keeps it to one damage call for a missed enemy.
        if (GetComponent<Transform>().position.y <= 0f && !IsInvoking("DestroyEnemy"))
        {
            Invoke("DestroyEnemy", 0);
        }
    }

    void DestroyEnemy()
    {
        Destroy(gameObject);
        HealthBar();
    }

    void HealthBar()
    {
        // Twenty missed enemies add 100 in total.
        healthSlider.value = healthSlider.value + 5f;
        if (healthSlider.value >= 100f)
        {
            SceneManager.LoadScene("End");
        }
    }
}
