/*
 * Wraps the HSP utility, messaging and UI calls used around login and settings. The ad-push and
 * terms choices are mirrored in PlayerPrefs under "slots.ad-push" and "slots.terms-agree" as 1 or
 * 0, so later reads skip the SDK. Certification chains several calls. CertifyWithWebView registers
 * a CertifyEvent listener and opens a web view. When that view closes, the listener runs
 * ConfirmCertified and reports its result to the original callback.
 */
using SlotUtil;
using UnityEngine;
using PELDERIX = GlobalSlot.PELDERIX;

public class HSPUtilWrapper
{
    public enum URLs
    {
        GameServer,
        TermsOfUse,
        PrivatePolicy,
        CS
    }

    public static string CountryCode
    {
        get
        {
            string countryCode = HSPUtil.GetCountryCode();
            // Returns "ZZ" when the SDK gives null or empty, so callers always get a non-empty
            // code.
            return string.IsNullOrEmpty(countryCode) ? "ZZ" : countryCode;
        }
    }

    public static string InstallUrl
    {
        get
        {
            // Empty when no HSPCore instance exists yet, instead of dereferencing null.
            return HSPCore.GetInstance() == null ? string.Empty : HSPCore.GetInstance().GetServiceProperties().GetWebURL(HSPServiceProperties.HSPWebName.HSP_WEBNAME_DOWNLOAD_URL);
        }
    }

    public static bool IsEnablePushReception
    {
        get
        {
            return HSPMessage.IsEnablePushNotification();
        }
    }

    public static bool IsEnableAdPushReception
    {
        // Reads only the cached flag, which stays false until UpdateAdPushReceptionSetting or
        // SetEnableAdPushReception has stored a 1.
        get { return (PlayerPrefs.GetInt("slots.ad-push", 0) == 1); }
    }

    public static void SetEnablePushReception(bool enable, PELDERIX.OnCompleted callback)
    {
        HSPMessage.SetPushNotification(enable, new SetPushNotificationCB(callback));
    }

    public static void UpdateAdPushReceptionSetting()
    {
        // Fire-and-forget: there is no callback, the cache changes only on success, and the
        // night-push flag is ignored.
        HSPMessage.GetAdPushAgreement((enableAdPush, enableNightPush, result) =>
            {
                if (result.IsSuccess())
                {
                    PlayerPrefs.SetInt("slots.ad-push", enableAdPush ? 1 : 0);
                }
            }
        );
    }

    public static void SetEnableAdPushReception(bool enable, PELDERIX.OnCompleted callback)
    {
        // The same value is sent for both ad and night agreement; the cache takes agreeAd as
        // returned, and the caller gets the SDK code whether or not the call succeeded.
        HSPMessage.SetAdPushAgreement(enable, enable, true,
            (agreeAd, agreeNight, result) =>
            {
                if (result.IsSuccess())
                {
                    PlayerPrefs.SetInt("slots.ad-push", agreeAd ? 1 : 0);
                }

                callback(result.GetCode());
            }
        );
    }

    public static void ConfirmTermsAgreement(PELDERIX.OnCompleted callback)
    {
        // The stored flag or running in the editor skips the terms view entirely.
        if (PlayerPrefs.GetInt("slots.terms-agree", 0) == 1 || Application.isEditor)
        {
            callback(PELDERIX.NO_ERROR);
            return;
        }

        // If the terms web view was already opened, that counts as agreement and is recorded
        // without showing the view again.
        if (HSPUtil.IsOpenedTermsWebview())
        {
            PlayerPrefs.SetInt("slots.terms-agree", 1);
            callback(PELDERIX.NO_ERROR);
            return;
        }

        HSPUtil.ShowTermsView(true, isAgreed =>
        {
            if (isAgreed)
            {
                PlayerPrefs.SetInt("slots.terms-agree", 1);
                callback(PELDERIX.NO_ERROR);
            }
            else
            {
                // A decline leaves the flag unset, so the terms view appears again on the next
                // call.
                callback(PELDERIX.LOGIN_CANCELLED_ERROR);
            }
        });
    }

    public static void ConfirmCertified(PELDERIX.OnCompleted callback)
    {
        HSPUtil.CheckToastUserAuthValid((result, lastCertifiedDate, certified) =>
        {
            if (result.IsSuccess())
            {
                // A successful check with no last-certified date is reported as a request to
                // certify.
                if (string.IsNullOrEmpty(lastCertifiedDate))
                {
                    callback(PELDERIX.REQUEST_CERTIFY_ERROR);
                }
                else
                {
                    callback(PELDERIX.NO_ERROR);
                }
            }
            else
            {
                callback(result.GetCode());
            }
        });
    }

    public static void CertifyWithWebView(PELDERIX.OnCompleted callback)
    {
        var url = HSPUtil.GetToastUserAuthValidUrl(HSPUtil.HSPToastAuthType.REAUTH_TYPE);

        // The listener is added before launch so the close event reaches it; an empty URL reports
        // URI_ERROR and opens nothing.
        if (!string.IsNullOrEmpty(url))
        {
            HSPUiLauncher.GetInstance().AddUiEventListener(new CertifyEvent(callback));
            OpenUrlWithWebView(url);
        }
        else
        {
            callback(PELDERIX.URI_ERROR);
        }
    }

    public static string GetUrl(URLs type)
    {
        // Values outside the four URLs members return an empty string.
        string url = string.Empty;

        switch (type)
        {
            case URLs.GameServer:
                url = HSPCore.GetInstance().GetServiceProperties().GetServerAddress(HSPServiceProperties.HSPServerName.HSP_SERVERNAME_GAMESVR);
                break;
            case URLs.TermsOfUse:
                url = HSPCore.GetInstance().GetServiceProperties().GetWebURL(HSPServiceProperties.HSPWebName.HSP_WEBNAME_SMART_TERMS_URL);
                break;
            case URLs.PrivatePolicy:
                url = HSPCore.GetInstance().GetServiceProperties().GetWebURL(HSPServiceProperties.HSPWebName.HSP_WEBNAME_PERSONAL_INFO_COLLECTION_URL);
                break;
            case URLs.CS:
                url = HSPCore.GetInstance().GetServiceProperties().GetWebURL(HSPServiceProperties.HSPWebName.HSP_WEBNAME_FAQ_URL);
                break;
            default:
                break;
        }

        return url;
    }

    public static void OpenUrlWithWebView(string url, bool isPortrait = true)
    {
        // An empty URL is ignored silently, and no error reaches the caller.
        if (string.IsNullOrEmpty(url)) return;

        var uri = HSPUiFactory.GetUiUri("webview");
        uri.SetParameter("weburl", url);
        uri.SetParameter("_gnbShow", "false");
        uri.SetParameter("_topbarShow", "true");

        // With isPortrait false, no orientation parameter is sent.
        if (isPortrait)
        {
            uri.SetParameter("_orientation", "portrait");
        }

        HSPUiLauncher.GetInstance().Launch(uri);
    }

    public static void OpenCSCenter()
    {
        HSPUiUri uri = HSPUiFactory.GetUiUri("supports.cscenter");
        uri.SetParameter("_orientation", "portrait");
        HSPUiLauncher.GetInstance().Launch(uri);
    }

    private class SetPushNotificationCB : HSPMessage.HSPSetPushNotificationCB
    {
        private PELDERIX.OnCompleted _callback;

        public SetPushNotificationCB(PELDERIX.OnCompleted callback)
        {
            _callback = callback;
        }

        public void OnPushNotificationSet(HSPResult result)
        {
            _callback(result.GetCode());
        }
    }

    /// <summary>
    /// Only OnClose acts; show and hide events are ignored.
    /// </summary>
    private class CertifyEvent : HSPUiLauncher.HSPUiEventListener
    {
        private PELDERIX.OnCompleted _callback;

        public CertifyEvent(PELDERIX.OnCompleted callback)
        {
            _callback = callback;
        }

        public void OnShow()
        {
        }

        public void OnHide()
        {
        }

        public void OnClose()
        {
            // Re-checks certification after the web view closes, then removes this listener inside
            // the callback, so each listener reports once and is detached only after
            // ConfirmCertified answers.
            ConfirmCertified((result) =>
            {
                _callback(result);
                HSPUiLauncher.GetInstance().RemoveUiEventListener(this);
            });
        }
    }
}
