// Stands in for the Unity engine's scene loading (UnityEngine.SceneManagement): it holds the loaded scene's
// objects and the scene asked for, which the player stand-in loads.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string sceneName;
        internal static string sceneAskedFor;

        public static void LoadScene(string sceneName)
        {
            sceneAskedFor = sceneName;
        }
    }
}
