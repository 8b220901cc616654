// Stand-in for the Unity engine (headless, in memory): SceneManager; loading a scene destroys the scene's objects (not DontDestroyOnLoad ones) and raises Host.SceneLoading, where the host makes the new scene's objects.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Debug.Log("Loading scene " + sceneName);
            Host.LoadScene(sceneName);
        }
    }
}
