// Stand-in for the video ads SDK wrapper (plain): remembers the player it was initialised for.
using UnityEngine;

public class VideoAdManager
{
    private static VideoAdManager _instance;

    public static VideoAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VideoAdManager();
            }
            return _instance;
        }
    }

    public long UserId { get; private set; }

    public void Init(long userId)
    {
        UserId = userId;
        Debug.Log("[VideoAd] init for user " + userId);
    }
}
