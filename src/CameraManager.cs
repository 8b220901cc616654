using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shares the scene's cameras: a camera is on while any user holds it. The cameras are the scene's
/// GameObjects named by ManagedCameraType's string values, made when the scene has none.
/// </summary>
public class CameraManager
{
    private readonly Dictionary<ManagedCameraType, HashSet<string>> _users = new Dictionary<ManagedCameraType, HashSet<string>>();
    private readonly Dictionary<ManagedCameraType, GameObject> _cameras = new Dictionary<ManagedCameraType, GameObject>();

    public void Use(ManagedCameraType cameraType, string user)
    {
        Users(cameraType).Add(user);
        Refresh(cameraType);
    }

    public void Return(ManagedCameraType cameraType, string user)
    {
        Users(cameraType).Remove(user);
        Refresh(cameraType);
    }

    public GameObject GetCamera(ManagedCameraType cameraType)
    {
        GameObject camera;
        if (!_cameras.TryGetValue(cameraType, out camera) || camera == null)
        {
            string cameraName = cameraType.ToStringValue();
            GameObject found = GameObject.Find(cameraName);
            // Only a root object counts: a window's "Frame" child is no camera.
            camera = found != null && found.transform.parent == null ? found : new GameObject(cameraName);
            camera.SetActive(Users(cameraType).Count > 0);
            _cameras[cameraType] = camera;
        }
        return camera;
    }

    private HashSet<string> Users(ManagedCameraType cameraType)
    {
        HashSet<string> users;
        if (!_users.TryGetValue(cameraType, out users))
        {
            users = new HashSet<string>();
            _users[cameraType] = users;
        }
        return users;
    }

    private void Refresh(ManagedCameraType cameraType)
    {
        GetCamera(cameraType).SetActive(Users(cameraType).Count > 0);
    }
}
