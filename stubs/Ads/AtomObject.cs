// Stand-in for the Atom offerwall SDK (free coins for videos), plain: remembers its settings, opens the offerwall for
// a player and reports the player's video and close events with SendMessage to the GameObject it was given.
using UnityEngine;

public class AtomObject
{
    private const string VIDEO_CHARGE_EVENT = "VideoCharge";
    private const string CLOSE_EVENT = "AtomClose";

    private static AtomObject _instance;

    private string _gameObjectName;
    private string _callbackMethodName;

    public static AtomObject Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AtomObject();
            }
            return _instance;
        }
    }

    public int InitCount { get; private set; }
    public string ProductName { get; private set; }
    public int MarketCode { get; private set; }
    public bool IsOpen { get; private set; }
    public string UserId { get; private set; }

    public static void Reset()
    {
        _instance = null;
    }

    public void initAtom(string productName, string adcCode, string hashCode, int marketCode, bool isWindowMode)
    {
        InitCount++;
        ProductName = productName;
        MarketCode = marketCode;
        Debug.Log(string.Format("[Atom] initialised for {0}, market {1}{2}", productName, marketCode, isWindowMode ? ", window mode" : string.Empty));
    }

    public void startCPI(string userId, int arg1, int arg2, string certifyDone, string gameNo, string landingType, bool isTestMode,
        string gameObjectName, string callbackMethodName)
    {
        if (InitCount == 0)
        {
            Debug.LogError("[Atom] startCPI before initAtom");
            return;
        }
        UserId = userId;
        _gameObjectName = gameObjectName;
        _callbackMethodName = callbackMethodName;
        IsOpen = true;
        Debug.Log(string.Format("[Atom] offerwall opened for user {0}, game {1}{2}", userId, gameNo, isTestMode ? " (test mode)" : string.Empty));
    }

    // Host: the player watches a video to its end.
    public void FinishVideo()
    {
        Send(VIDEO_CHARGE_EVENT);
    }

    // Host: the player closes the offerwall.
    public void Close()
    {
        Send(CLOSE_EVENT);
        IsOpen = false;
    }

    private void Send(string eventName)
    {
        if (!IsOpen)
        {
            Debug.Log("[Atom] the offerwall is not open");
            return;
        }
        Debug.Log(string.Format("[Atom] {0} -> {1}.{2}", eventName, _gameObjectName, _callbackMethodName));
        GameObject target = GameObject.Find(_gameObjectName);
        if (target != null)
        {
            target.SendMessage(_callbackMethodName, eventName);
        }
    }
}
