using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns enemies, raises the level every 20 seconds and turns mouse gestures into colour switches
/// or shots.
/// </summary>
public class GameController : MonoBehaviour
{
    // Projectiles and game objects
    public GameObject highCapProj;
    public GameObject lowCapProj;
    public GameObject[] enemyObjects;

    // variables associated with quaternions and other 3D functionality
    Quaternion highCapProjRotation;
    Quaternion lowCapProjRotation;
    Quaternion spawnRotation;
    public Vector3 spawnValues;
    Vector3 worldPos;

    // calls mouse positions to fire objects at that position
    private Vector3 screenPoint;

    // Allows finger to shift color of the gun
    private Vector3 mousePositionStart;
    private Vector3 mousePositionEnd;
    private float swipeSpeed = 800f;
    private float swipeDist = 100f;
    bool swipeState;

    float mouseSwipeDistx;
    float mouseSwipeDisty;

    // gets frame-rate independent swiping motions
    float mouseTimeStart;
    float mouseTimeEnd;
    float mouseSwipeSpeedx;
    float mouseSwipeSpeedy;

    // determines what mouse position is during run-time
    float mouseX;
    float mouseY;

    // determine random spawns of enemy objects
    Vector3 spawnPosition;
    float distanceFromCamera;
    float spawnSize;
    int i;

    // determines the state of gun and color it is essentially
    public int colorState;
    public int shapeState;
    public int score;

    // sets object of the camera in the gameObject
    Camera myCamera;

    // Arrow map from left to right
    GameObject arrow1;

    // allows one mouse click to fire once
    bool bulletStopper;

    // Text level
    Text levelText;
    /// <summary>
    /// Level rises each time timeSinceLevelLoad passes timeSpent; levelSpeed grows 0.1 per level,
    /// e.g. level 3 gives 1.2.
    /// </summary>
    float timeSpent = 20f; float levelSpeed = 1f; float levelNumber = 1f;
    public float growthRate;
    float gameDuration;

    // Start is called before the first frame update
    void Start()
    {
        // loads camera
        myCamera = FindObjectOfType<Camera>();

        // loads arrow
        arrow1 = GameObject.Find("Arrow 1");
        levelText = GameObject.Find("LevelText").GetComponent<Text>();

        lowCapProjRotation = Quaternion.AngleAxis(90, Vector3.zero);
        // set the gun at the default state
        colorState = 2;
        shapeState = 2;

        // Repeat interval is picked once here, so every spawn in the scene uses the same 1 to 2
        // second gap.
        InvokeRepeating("EnemyObjects", 0.1f, Random.Range(1f, 2f));
    }

    // Update is called once per frame
    void Update()
    {
        gameDuration = Time.timeSinceLevelLoad;
        
        // At most one level step per frame; timeSpent moves 20 seconds ahead each step.
        if(gameDuration > timeSpent)
        {
            timeSpent += 20f;
            levelSpeed += 0.1f;
            levelNumber++;
            levelText.text = "Level " + levelNumber;
        }

        MousePositionCall();
    }

    /// <summary>
    /// These mouse handlers only fire for clicks on this object's collider.
    /// </summary>
    void OnMouseDown()
    {
        mousePositionStart = Input.mousePosition;
        mouseTimeStart = Time.time;
        mouseSwipeDistx = 0;
    }

    void OnMouseDrag()
    {
        mousePositionEnd = Input.mousePosition;
        mouseSwipeDistx = mousePositionEnd.x - mousePositionStart.x;

        mouseTimeEnd = Time.time;
        // Pixels per second; a drag within the same frame as the press divides by zero and gives
        // infinity or NaN.
        mouseSwipeSpeedx = mouseSwipeDistx / (mouseTimeEnd - mouseTimeStart);
    }

    void OnMouseUp()
    {
        // States cycle 1 to 2 to 3 and wrap; right swipe moves up, left swipe moves down, each
        // also moving the arrow marker.
        switch (colorState)
        {
            case 2:
                // A swipe needs both more than 800 px/s and more than 100 px horizontally.
                if (mouseSwipeSpeedx > swipeSpeed && mouseSwipeDistx > swipeDist)
                {
                    arrow1.transform.position = new Vector3(5.684f, -0.26f, 0);
                    colorState = 3;
                    swipeState = true;
                }
                else if (mouseSwipeSpeedx < -swipeSpeed && mouseSwipeDistx < -swipeDist)
                {
                    arrow1.transform.position = new Vector3(5.184f, -0.26f, 0);
                    colorState = 1;
                    swipeState = true;
                }
                break;

            case 1:
                if (mouseSwipeSpeedx > swipeSpeed && mouseSwipeDistx > swipeDist)
                {
                    arrow1.transform.position = new Vector3(5.434f, -0.26f, 0);
                    colorState = 2;
                    swipeState = true;
                }
                else if (mouseSwipeSpeedx < -swipeSpeed && mouseSwipeDistx < -swipeDist)
                {
                    arrow1.transform.position = new Vector3(5.684f, -0.26f, 0);
                    colorState = 3;
                    swipeState = true;
                }
                break;

            case 3:
                if (mouseSwipeSpeedx > swipeSpeed && mouseSwipeDistx > swipeDist)
                {
                    arrow1.transform.position = new Vector3(5.184f, -0.26f, 0);
                    colorState = 1;
                    swipeState = true;
                }
                else if (mouseSwipeSpeedx < -swipeSpeed && mouseSwipeDistx < -swipeDist)
                {
                    arrow1.transform.position = new Vector3(5.434f, -0.26f, 0);
                    colorState = 2;
                    swipeState = true;
                }
                break;

            default:
                break;
        }

        // if there was no swipe does it fire
        if (swipeState) { swipeState = false; }
        else
        {
            fire();
        }
    }

    void fire()
    {
        // colorState 1 = red; 2 = green; 3 = blue
        // fires once a mouse event percolates through different color
        if (colorState == 1 && bulletStopper == false)
        {
            lowCapProj.GetComponent<AudioSource>().pitch = Random.Range(1f, 3f);
            GameObject shot = Instantiate(lowCapProj, worldPos, lowCapProjRotation);
            // Colour goes to the new shot's own material, so shots already flying keep theirs.
            shot.GetComponentInChildren<MeshRenderer>().material.color = Color.red;
        }
        else if (colorState == 2 && bulletStopper == false)
        {
            lowCapProj.GetComponent<AudioSource>().pitch = Random.Range(1f, 3f);
            GameObject shot = Instantiate(lowCapProj, worldPos, lowCapProjRotation);
            shot.GetComponentInChildren<MeshRenderer>().material.color = Color.green;
        }
        else if (colorState == 3 && bulletStopper == false)
        {
            lowCapProj.GetComponent<AudioSource>().pitch = Random.Range(1f, 3f);
            GameObject shot = Instantiate(lowCapProj, worldPos, lowCapProjRotation);
            shot.GetComponentInChildren<MeshRenderer>().material.color = Color.blue;
        }
        
        // bulletStopper is only ever cleared here, so every shot condition passes.
        bulletStopper = false;
    }

    // New managers for enemy objects
    void EnemyObjects()
    {
        i = Random.Range(0, enemyObjects.Length);
        // Only x is random; y and z come from the inspector's spawnValues.
        spawnPosition = new Vector3(Random.Range(0.6f, 5.74f), spawnValues.y, spawnValues.z);
        spawnRotation = Quaternion.AngleAxis(Random.Range(-360f, 360f), Vector3.one);
        spawnSize = Random.Range(10f, 20f);
        enemyObjects[i].transform.localScale = new Vector3(spawnSize, spawnSize, spawnSize);
        // Values are written to the prefab before Instantiate so the new copy inherits this size
        // and level speed.
        enemyObjects[i].GetComponent<EnemyController>().nextLevel = levelSpeed;
        Instantiate(enemyObjects[i], spawnPosition, spawnRotation);
    }

    private void FixedUpdate()
    {
        
    }

    // gets mouse pointer position
    void MousePositionCall()
    {
        mouseX = Input.mousePosition.x;
        mouseY = Input.mousePosition.y;
        // Depth 10 puts the converted point 10 world units in front of the camera.
        distanceFromCamera = 10;

        screenPoint = new Vector3(mouseX, mouseY, distanceFromCamera);
        worldPos = myCamera.ScreenToWorldPoint(screenPoint);
    }
}
