using UnityEngine;

/// <summary>
/// Loads a scene by its type's name; the engine makes the new scene's objects.
/// </summary>
public class SlotSceneManager : MonoSingleton<SlotSceneManager>
{
    public void LoadScene(PELDERIXSceneType scene)
    {
        GlobalData.currentScene = scene;
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene.ToString());
    }
}
