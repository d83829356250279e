using UnityEngine;

/// <summary>
/// Keeps one music object alive across scene loads.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    static MusicPlayer instance = null;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Awake()
    {
        // Awake runs before Start, so a duplicate from a reloaded scene is removed before it can
        // play.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
    }
}
