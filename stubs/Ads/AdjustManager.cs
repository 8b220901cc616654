// Stand-in for the game's Adjust (attribution SDK) wrapper, plain: logs what it tracks.
using UnityEngine;

public static class AdjustManager
{
    public static void trackPurchase(string productId, string currencyCode, float price)
    {
        Debug.Log(string.Format("[Adjust] purchase {0} {1} {2}", productId, price, currencyCode));
    }

    public static void trackEvent(string eventToken)
    {
        Debug.Log("[Adjust] event " + eventToken);
    }
}
