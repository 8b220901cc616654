using UnityEngine;

/// <summary>
/// One instance of T: the one in the scene if there is one, else a new GameObject named after T that survives scene
/// loads (its pending work, e.g. NetworkController's requests, must outlive a scene change).
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                GameObject holder = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<T>();
            }
            return _instance;
        }
    }
}
