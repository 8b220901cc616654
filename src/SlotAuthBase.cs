/*
 * Runs login and account linking in two stages: an HSP platform request through HSPAuthWrapper,
 * then a game-server request through NetworkController. Login passes through Login or TestLogin,
 * then OnHSPLogin and RequestLogin, and ends in the virtual OnLogin, which shows the matching
 * popup and calls the callback. Subclasses override OnLogin to add steps. Linking passes through
 * AccountLink or AccountForcedLink, then OnHSPAccountMapping and RequestAccountLink, and ends in
 * OnAccountLink. Session state lives in IsLoggedIn, AuthKey and IsCertified, and player data is
 * written into GlobalData.
 */
using Facebook.Unity;
using SlotUtil;
using UnityEngine;
using PELDERIX = GlobalSlot.PELDERIX;

public abstract class SlotAuthBase
{
    /// <summary>
    /// A network error with this code opens a maintenance popup that quits the app instead of
    /// reaching OnLogin.
    /// </summary>
    private const int SERVER_MAINTENANCE_CODE = ErrorCode.COMMON_SYSTEM_CHECKUP;

    /// <summary>
    /// Raised with the player's userId only after a successful OnLogin, and after the callback.
    /// </summary>
    public event System.Action<long> LoginCompleteEvent;
    /// <summary>
    /// Raised when the server answers the logout request, which comes after Logout has already
    /// reset local state.
    /// </summary>
    public event System.Action LogoutCompleteEvent;

    public bool IsLoggedIn { get; protected set; }
    public string AuthKey { get; protected set; }
    public bool IsCertified { get; protected set; }

    /// <summary>
    /// Set by the non-forced AccountLink from the mapping result and copied to
    /// GlobalData.IsFirstLinkedAccount in OnAccountLink; a forced link leaves whatever value was
    /// last set.
    /// </summary>
    private bool _isNewLinkedAccount;

    public void Reset()
    {
        IsLoggedIn = false;
        AuthKey = string.Empty;
        IsCertified = false;
    }

    public virtual void Login(PELDERIX.AuthTypes type, PELDERIX.OnCompleted callback)
    {
        // Starts the LOGIN_HSP timer, which OnHSPLogin stops only when the HSP login succeeds or
        // reports UPDATE_CHECKED_ERROR.
        Analytics.TraceStartTime(Analytics.TraceTypes.LOGIN_HSP);
        HSPAuthWrapper.Login(type, (resultCode) =>
        {
            OnHSPLogin(resultCode, type, callback);
        });
    }

    public void TestLogin(string uuid, PELDERIX.OnCompleted callback)
    {
        HSPAuthWrapper.TestLogin(uuid, resultCode =>
        {
            // Test logins are sent to the game server as Guest logins.
            OnHSPLogin(resultCode, PELDERIX.AuthTypes.Guest, callback);
        });
    }

    public virtual void Logout()
    {
        // Local state is cleared right away, without waiting for the server's logout reply.
        HSPAuthWrapper.Logout();
        RequestLogout();
        Reset();
        SlotAuthManager.Instance.LastLoggedInType = PELDERIX.AuthTypes.Unknown;
    }

    private void RequestLogout()
    {
        NET_Logout_C2S req = new NET_Logout_C2S();

        MonoSingleton<NetworkController>.Instance.Send(req, response =>
        {
            if (LogoutCompleteEvent != null)
            {
                LogoutCompleteEvent();
            }
        });
    }

    /// <summary>
    /// Passes an empty token and an empty user ID to the protected overloads of the same names.
    /// </summary>
    public virtual void AccountLink(PELDERIX.AuthTypes type, bool isForced)
    {
        if (isForced)
        {
            AccountForcedLink(type, string.Empty, string.Empty);
        }
        else
        {
            AccountLink(type, string.Empty, string.Empty);
        }
    }

    public virtual void Certify(PELDERIX.OnCompleted callback)
    {
        Log.Error("Not supported in the current build type");
    }

    /// <summary>
    /// For subclasses that already hold an access token and country code to pass to HSP.
    /// </summary>
    protected void Login(PELDERIX.AuthTypes type, string accessToken, string countryCode, PELDERIX.OnCompleted callback)
    {
        Analytics.TraceStartTime(Analytics.TraceTypes.LOGIN_HSP);
        HSPAuthWrapper.Login(type, (resultCode) =>
        {
            OnHSPLogin(resultCode, type, callback);
        }, accessToken, countryCode);
    }

    private void RequestLogin(PELDERIX.AuthTypes type, PELDERIX.OnCompleted callback)
    {
        Analytics.TraceStartTime(Analytics.TraceTypes.LOGIN_GAME);

        // Cleared first so that a failed game login leaves AuthKey empty; the server address is
        // refreshed from the HSP properties before the request is sent.
        AuthKey = string.Empty;
        Configuration.ServerAddress = HSPUtilWrapper.GetUrl(HSPUtilWrapper.URLs.GameServer);

        NET_Login_C2S req = new NET_Login_C2S();
        req.sno         = HSPAuthWrapper.MemberNo;
        req.deviceId    = WelnetecUtilities.DeviceId;
        req.loginType   = (int) type;
        // Only Facebook logins send an ID, taken from the Facebook SDK's current access token.
        req.loginId     = (type == PELDERIX.AuthTypes.Facebook ? AccessToken.CurrentAccessToken.UserId : string.Empty);
        req.accessToken = HSPAuthWrapper.Ticket;
        req.os          = PELDERIXUtil.GetOSType();
        req.country     = PELDERIXUtil.GetCountryCode();
        req.timeZone    = PELDERIXUtil.GetUtcOffset();
        req.w           = Screen.width;
        req.h           = Screen.height;
        req.deviceModel = SystemInfo.deviceModel;
        req.osVer       = SystemInfo.operatingSystem;

        MonoSingleton<NetworkController>.Instance.Send(req, response => 
        {
            // On success the server clock is synced first using the request and response times;
            // player data is then loaded, and selected fields are overwritten with client-side
            // values.
            NET_Login_S2C res = new ResponseHandler<NET_Login_S2C>(response).Data;

            if (res.resultCode == PELDERIX.NO_ERROR)
            {
                ServerTimer.Instance.SetTime(res.serverTime, response.requestAt, response.responseAt);

                GlobalData.ContentsState = res.contentsState;
                GlobalData.SetPlayerData(res.userData);

                GlobalData.player.sno = HSPAuthWrapper.MemberNo;
                GlobalData.player.loginType = (int) type;
                GlobalData.player.idpUserId = string.Empty;
                GlobalData.player.country = PELDERIXUtil.GetCountryCode();
                GlobalData.player.isNewUser = res.isNewUser;

                if (type == PELDERIX.AuthTypes.Facebook)
                {
                    GlobalData.player.idpUserId = AccessToken.CurrentAccessToken.UserId;
                    // For Facebook logins, a user who is new on the server is also marked as a
                    // first linked account.
                    GlobalData.IsFirstLinkedAccount = GlobalData.player.isNewUser;
                }

                IsLoggedIn = true;
                AuthKey = res.authKey;
                SlotAuthManager.Instance.LastLoggedInType = type;

                GlobalData.IsFirstLobbyData = true;
                GlobalData.UpdateLobby(res);
            }

            // Called for both success and server failure; because it is virtual, a subclass
            // override sees every server result.
            OnLogin(res.resultCode, callback);
        }, error =>
        {
            if (error.code == SERVER_MAINTENANCE_CODE)
            {
                // The callback is never invoked on this path, and confirming the popup quits the
                // application.
                MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.Maintenance, error.message, null, (t) => { Application.Quit(); });
            }
            else
            {
                OnLogin(error.code, callback);
            }
        }, 10);
    }

    private void OnHSPLogin(int resultCode, PELDERIX.AuthTypes type, PELDERIX.OnCompleted callback)
    {
        if (resultCode == PELDERIX.NO_ERROR)
        {
            Analytics.TraceEndTime(Analytics.TraceTypes.LOGIN_HSP);
            // Store product loading starts as soon as HSP login succeeds, before and independent
            // of the game-server login.
            PELDERIXPurchaseManager.Instance.LoadStoreProducts();
            RequestLogin(type, callback);
        }
        else if (resultCode == PELDERIX.UPDATE_CHECKED_ERROR)
        {
            Analytics.TraceEndTime(Analytics.TraceTypes.LOGIN_HSP);
            PELDERIXPurchaseManager.Instance.LoadStoreProducts();
            MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.UpdateRecommended, (btnIndex) =>
            {
                // The left button also opens the install URL, but every button continues the
                // login.
                if (btnIndex == PELDERIXPopup.LEFT_BUTTON)
                {
                    // Go to install url
                    Application.OpenURL(HSPUtilWrapper.InstallUrl);
                }
                RequestLogin(type, callback);
            });
        }
        else
        {
            // These codes get dedicated popups in OnLogin, so they are not logged as errors.
            if (resultCode != PELDERIX.LOGIN_CANCELLED_ERROR && 
                resultCode != PELDERIX.VERSION_UP_REQUIRED && 
                resultCode != PELDERIX.MAINTENANCE_ERROR &&
                resultCode != PELDERIX.NO_SERVICE_ERROR)
            {
                Log.Error(string.Format("{0} error:{1}", GSPErrorMessage.FAILED_TO_LOGIN_HSP, resultCode));
            }

            OnLogin(resultCode, callback);
        }
    }

    protected virtual void OnLogin(int resultCode, PELDERIX.OnCompleted callback)
    {
        // On success the callback runs first, then LoginCompleteEvent; either may be null.
        if (resultCode == PELDERIX.NO_ERROR)
        {
            Analytics.TraceEndTime(Analytics.TraceTypes.LOGIN_GAME);
            Analytics.TraceEndTime(Analytics.TraceTypes.LOGIN);            

            if (callback != null)
            {
                callback(resultCode);
            }

            if (LoginCompleteEvent != null)
            {
                LoginCompleteEvent(GlobalData.player.userId);
            }

            return;
        }

        if (resultCode == PELDERIX.LOGIN_CANCELLED_ERROR)
        {
            MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.LoginCancelled, (result) =>
            {
                if (callback != null)
                {
                    callback(resultCode);
                }
            });
        }
        else if (resultCode == PELDERIX.VERSION_UP_REQUIRED)
        {
            // VERSION_UP_REQUIRED and MAINTENANCE_ERROR never invoke the callback; their popups
            // open the install URL or quit the app.
            MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.UpdateRequired, (btnIndex) =>
            {
                // Go to install url
                Application.OpenURL(HSPUtilWrapper.InstallUrl);
            });
        }
        else if (resultCode == PELDERIX.MAINTENANCE_ERROR)
        {
            MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.PlatformMaintenance, (btnIndex) =>
            {
                Application.Quit();
            });
        }
        else if (resultCode == PELDERIX.NO_SERVICE_ERROR)
        {
            MonoSingleton<PopupManager>.Instance.OpenSystemErrorPopup(resultCode, (result) =>
            {
                if (callback != null)
                {
                    callback(resultCode);
                }
            });
        }
        else
        {
            // Only the remaining failures reset LastLoggedInType; cancellation and no-service keep
            // it.
            SlotAuthManager.Instance.LastLoggedInType = PELDERIX.AuthTypes.Unknown;
            Log.Error(string.Format("{0}({1})", GSPErrorMessage.FAILED_TO_LOGIN, resultCode));

            if (resultCode == PELDERIX.NETWORK_ERROR)
            {
                MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.ConnectionError, (result) =>
                {
                    if (callback != null)
                    {
                        callback(resultCode);
                    }
                });
            }
            else if (resultCode == PELDERIX.TIMEOUT_ERROR)
            {
                MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.TimeoutError, (result) =>
                {
                    if (callback != null)
                    {
                        callback(resultCode);
                    }
                });
            }
            else
            {
                MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.LoginFailed, (result) =>
                {
                    if (callback != null)
                    {
                        callback(resultCode);
                    }
                });
            }
        }
    }

    protected void AccountLink(PELDERIX.AuthTypes type, string accessToken, string idpUserId)
    {
        // The non-forced mapping records whether it succeeded, so that OnAccountLink can mark a
        // first link.
        HSPAuthWrapper.AccountMapping(type, false, accessToken, (resultCode, prevSno) =>
        {
            if (resultCode == PELDERIX.NO_ERROR)
            {
                _isNewLinkedAccount = true;
            }
            else
            {
                _isNewLinkedAccount = false;
            }

            OnHSPAccountMapping(resultCode, type, prevSno, idpUserId);
        });
    }

    protected void AccountForcedLink(PELDERIX.AuthTypes type, string accessToken, string idpUserId)
    {
        HSPAuthWrapper.AccountMapping(type, true, accessToken, (code, prevSno) =>
        {
            OnHSPAccountMapping(code, type, prevSno, idpUserId);
        });
    }

    private void RequestAccountLink(bool isNewUser, string idpUserId = "")
    {
        NET_SwitchAccount_C2S req = new NET_SwitchAccount_C2S();
        req.sno         = HSPAuthWrapper.MemberNo;
        req.loginId     = idpUserId;
        req.accessToken = HSPAuthWrapper.Ticket;
        // The bool is sent as 1 or 0; the one call in this class passes true.
        req.isUsingPelderix2 = System.Convert.ToInt32(isNewUser);

        MonoSingleton<NetworkController>.Instance.Send(req, (response) =>
        {
            NET_SwitchAccount_S2C res = new ResponseHandler<NET_SwitchAccount_S2C>(response).Data;

            if (res.resultCode == PELDERIX.NO_ERROR)
            {
                // A successful switch records the player as a Facebook login, whatever type
                // started the link.
                GlobalData.player.loginType = (int) PELDERIX.AuthTypes.Facebook;
                GlobalData.player.idpUserId = idpUserId;
                GlobalData.player.userId = res.userData.userId;
                GlobalData.player.userName = res.userData.userName;
                GlobalData.player.profileImageUrl = res.userData.profileImageUrl;
                SlotAuthManager.Instance.LastLoggedInType = PELDERIX.AuthTypes.Facebook;
            }

            OnAccountLink(res.resultCode);
        });
    }

    protected virtual void OnAccountLink(int resultCode)
    {
        // Copied before the result is checked, so it is set even when linking fails.
        GlobalData.IsFirstLinkedAccount = _isNewLinkedAccount;

        if (resultCode == PELDERIX.NO_ERROR)
        {
            // On success the lobby scene loads once the popup is dismissed.
            MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.AccountLinkSuccess, (btnIndex) =>
            {
                MonoSingleton<SlotSceneManager>.Instance.LoadScene(PELDERIXSceneType.Lobby);
            });
        }
        else if (resultCode == PELDERIX.LOGIN_CANCELLED_ERROR)
        {
            MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.LoginCancelled, null);
        }
        else
        {
            Log.Error(string.Format("{0}({1})", GSPErrorMessage.FAILED_TO_LINK_ACCOUNT, resultCode));
            MonoSingleton<PopupManager>.Instance.OpenSystemErrorPopup(resultCode, null);
        }
    }

    private void OnHSPAccountMapping(int resultCode, PELDERIX.AuthTypes type, long? prevSno, string idpUserId)
    {
        if (resultCode == PELDERIX.NO_ERROR)
        {
            RequestAccountLink(true, idpUserId);
        }
        else if (resultCode == PELDERIX.ALREADY_MAPPED_WITH_OTHERS_ACCOUNT)
        {
            // prevSno must have a value for this code, or .Value throws InvalidOperationException.
            MonoSingleton<PopupManager>.Instance.OpenPopup(PopupType.LoginPopup, PopupManager.OpenMode.Overlay, prevSno.Value);
        }
        else
        {
            // Any other non-zero code shows the generic error popup for that code.
            Log.Error(string.Format("{0} hsp error:{1}", GSPErrorMessage.FAILED_TO_LINK_ACCOUNT_WITH_HSP, resultCode));
            MonoSingleton<PopupManager>.Instance.OpenSystemErrorPopup(resultCode, null);
        }
    }
}
