// Stand-in for the HSP platform SDK (plain, in memory): push part, the push notification switch and the player's
// ad-push agreement as the platform keeps them. Answers come on a later frame.
using UnityEngine;

public class HSPMessage
{
    public interface HSPSetPushNotificationCB
    {
        void OnPushNotificationSet(HSPResult result);
    }

    public delegate void HSPGetAdPushAgreementDelegate(bool enableAdPush, bool enableNightPush, HSPResult result);
    public delegate void HSPSetAdPushAgreementDelegate(bool agreeAdPush, bool agreeNightPush, HSPResult result);

    private static bool _pushEnabled = true;
    private static int _nextCode;

    // Host/test: the player's agreements as the platform's server keeps them.
    public static bool AdPushAgreed;
    public static bool NightPushAgreed;

    // Host/test: the next call answers this code (e.g. 4097, connection failure).
    public static void FailNext(int code)
    {
        _nextCode = code;
    }

    public static void Reset()
    {
        _pushEnabled = true;
        _nextCode = 0;
        AdPushAgreed = false;
        NightPushAgreed = false;
    }

    public static bool IsEnablePushNotification()
    {
        return _pushEnabled;
    }

    public static void SetPushNotification(bool enable, HSPSetPushNotificationCB callback)
    {
        HSPResult result = NextResult();
        if (result.IsSuccess())
        {
            _pushEnabled = enable;
        }
        Debug.Log(string.Format("[HSP] push notifications {0} ({1})", enable ? "on" : "off", result.GetCode()));
        Host.Post(() => callback.OnPushNotificationSet(result));
    }

    public static void GetAdPushAgreement(HSPGetAdPushAgreementDelegate callback)
    {
        HSPResult result = NextResult();
        bool adPush = AdPushAgreed;
        bool nightPush = NightPushAgreed;
        Host.Post(() => callback(adPush, nightPush, result));
    }

    public static void SetAdPushAgreement(bool agreeAdPush, bool agreeNightPush, bool showToast, HSPSetAdPushAgreementDelegate callback)
    {
        HSPResult result = NextResult();
        if (result.IsSuccess())
        {
            AdPushAgreed = agreeAdPush;
            NightPushAgreed = agreeNightPush;
        }
        Debug.Log(string.Format("[HSP] ad push {0}, night push {1} ({2}){3}", agreeAdPush ? "agreed" : "refused",
            agreeNightPush ? "agreed" : "refused", result.GetCode(), showToast ? ", toast shown" : string.Empty));
        bool adPush = AdPushAgreed;
        bool nightPush = NightPushAgreed;
        Host.Post(() => callback(adPush, nightPush, result));
    }

    private static HSPResult NextResult()
    {
        int code = _nextCode;
        _nextCode = 0;
        return new HSPResult(code);
    }
}
