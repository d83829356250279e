// Part of the stand-in for the Unity engine (see UnityEngine.cs): its UI and scene loading.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene at the end of the frame; a name with no scene is refused and the scene
        /// stays.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.Scenes.ContainsKey(sceneName))
            {
                Engine.nextScene = sceneName;
            }
            else
            {
                Console.WriteLine($"Scene '{sceneName}' couldn't be loaded: it is not a registered scene.");
            }
        }
    }
}
