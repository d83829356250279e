using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Scene loading by name for UI buttons.
/// </summary>
public class LevelManager : MonoBehaviour
{
    // Loads new level/scene
    public void LoadLevel(string name)
    {
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// Quits the game.
    /// </summary>
    public void QuitRequest()
    {
        Application.Quit();
    }
}
