/// <summary>
/// References the scene's shared objects (its cameras) while a scene holds them.
/// </summary>
public static class PersistentObjects
{
    public static CameraManager CameraManager { get; private set; }

    public static void FindSceneReferences()
    {
        if (CameraManager == null)
        {
            CameraManager = new CameraManager();
        }
    }

    public static void DestroySceneReferences()
    {
        CameraManager = null;
    }
}
