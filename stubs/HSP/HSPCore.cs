// Stand-in for the HSP platform SDK (plain, in memory): sign-in part. Each account (this device's guest, a Google
// account, a Facebook id) has a member number; a sign-in gives a new ticket; answers come on a later frame.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class HSPCore
{
    public enum HSPLoginType
    {
        GUEST,
        FACEBOOK,
        PAYCO,
        HANGAME,
        GOOGLE
    }

    public enum HSPOAuthProviderType
    {
        GUEST,
        PAYCO,
        HANGAME,
        GOOGLE
    }

    public interface HSPLoginCB
    {
        void OnLogin(HSPResult result, bool isPlayable);
    }

    public interface HSPLogoutCB
    {
        void OnLogout(HSPResult result);
    }

    public interface HSPReMappingAndMemberNoCB
    {
        void OnIdpIDMap(HSPResult result, long prevMemberNo);
    }

    public delegate void HSPLoginDelegate(HSPResult result);

    private const int LOGIN_FAIL = 16385;
    private const int UPDATE_RECOMMENDED = 8195;
    private const int ALREADY_MAPPED_ACCOUNT = 1310829;

    private static HSPCore _instance;
    private static long _lastMemberNo = 1000000;
    private static int _nextCode;
    private static HSPLoginType _loginType;
    // Member number of each account by "<idp>:<id>"; this device's guest is "guest:<install>".
    private static readonly Dictionary<string, long> _members = new Dictionary<string, long>();
    private static int _install = 1;

    public static bool IsLoggedIn { get; private set; }
    public static string Ticket { get; private set; }
    public static long MemberNo { get; private set; }

    public static bool CreateInstance(int gameNo, string gameId, string gameVersion)
    {
        Debug.Log(string.Format("[HSP] created for game {0} ({1}) version {2}, zone {3}", gameNo, gameId, gameVersion, HSPConfiguration.LaunchingZone));
        _instance = new HSPCore();
        return true;
    }

    public static HSPCore GetInstance()
    {
        return _instance;
    }

    // Host/test: the next sign-in answers this code (e.g. cancel 16389, maintenance 8196, update 8194/8195).
    public static void AnswerNextLogin(int code)
    {
        _nextCode = code;
    }

    // Host/test: the game is installed afresh (another device): this device's session and guest account are gone;
    // the platform's accounts and their Facebook mappings stay.
    public static void Reinstall()
    {
        SignOut();
        _install++;
    }

    // Clears the platform's state; the SDK instance the game created stays, as in a running app.
    public static void Reset()
    {
        SignOut();
        _nextCode = 0;
        _members.Clear();
        HSPServiceProperties.LaunchingState = HSPServiceProperties.HSPLaunchingState.HSP_LAUNCHINGSTATE_OK;
        HSPUtil.Reset();
        HSPUiLauncher.Reset();
    }

    public static void Login(string idpCode, HSPLoginDelegate callback, Dictionary<string, string> externalToken)
    {
        string id = FacebookIdOf(externalToken);
        HSPResult result = id == null ? new HSPResult(LOGIN_FAIL, "invalid token") : SignIn(idpCode + ":" + id, HSPLoginType.FACEBOOK);
        Host.Post(() => callback(result));
    }

    public HSPLoginType GetLoginType()
    {
        return _loginType;
    }

    public void Login(HSPOAuthProviderType providerType, HSPLoginCB callback)
    {
        string account = providerType == HSPOAuthProviderType.GUEST ? "guest:" + _install : providerType.ToString().ToLowerInvariant() + ":player";
        HSPResult result = SignIn(account, (HSPLoginType)Enum.Parse(typeof(HSPLoginType), providerType.ToString()));
        Host.Post(() => callback.OnLogin(result, result.IsSuccess()));
    }

    // Signs in again with the session kept on the device.
    public void Login(bool manualLogin, HSPLoginCB callback)
    {
        HSPResult result = new HSPResult(IsLoggedIn ? 0 : LOGIN_FAIL);
        if (IsLoggedIn)
        {
            Ticket = Guid.NewGuid().ToString("N");
        }
        Host.Post(() => callback.OnLogin(result, result.IsSuccess()));
    }

    public void Logout(HSPLogoutCB callback)
    {
        SignOut();
        Debug.Log("[HSP] signed out");
        Host.Post(() => callback.OnLogout(new HSPResult(0)));
    }

    // Maps the Facebook id to the signed-in member; an id already mapped to another member is moved only when
    // canOverwrite, otherwise the answer is 1310829 with that member's number.
    public void RequestMappingToAccount(string idpCode, bool canOverwrite, Dictionary<string, string> externalToken, HSPReMappingAndMemberNoCB callback)
    {
        string id = FacebookIdOf(externalToken);
        long prevMemberNo = 0;
        HSPResult result;
        if (!IsLoggedIn || id == null)
        {
            result = new HSPResult(LOGIN_FAIL, "not signed in or invalid token");
        }
        else if (_members.TryGetValue(idpCode + ":" + id, out prevMemberNo) && prevMemberNo != MemberNo && !canOverwrite)
        {
            result = new HSPResult(ALREADY_MAPPED_ACCOUNT, "already mapped");
        }
        else
        {
            _members[idpCode + ":" + id] = MemberNo;
            _loginType = HSPLoginType.FACEBOOK;
            result = new HSPResult(0);
            Debug.Log(string.Format("[HSP] {0} {1} mapped to member {2}", idpCode, id, MemberNo));
        }
        Host.Post(() => callback.OnIdpIDMap(result, prevMemberNo));
    }

    public HSPServiceProperties GetServiceProperties()
    {
        return new HSPServiceProperties();
    }

    private static HSPResult SignIn(string account, HSPLoginType type)
    {
        int code = _nextCode;
        _nextCode = 0;
        if (code != 0 && code != UPDATE_RECOMMENDED)
        {
            Debug.Log(string.Format("[HSP] sign-in of {0} answers {1}", account, code));
            return new HSPResult(code);
        }

        long memberNo;
        if (!_members.TryGetValue(account, out memberNo))
        {
            memberNo = ++_lastMemberNo;
            _members[account] = memberNo;
        }
        MemberNo = memberNo;
        Ticket = Guid.NewGuid().ToString("N");
        IsLoggedIn = true;
        _loginType = type;
        Debug.Log(string.Format("[HSP] signed in {0} as member {1}", account, memberNo));
        return new HSPResult(code);
    }

    private static void SignOut()
    {
        IsLoggedIn = false;
        Ticket = null;
        MemberNo = 0;
    }

    // The platform checks the token with Facebook: only the current token of the Facebook stand-in is valid.
    private static string FacebookIdOf(Dictionary<string, string> externalToken)
    {
        string token;
        externalToken.TryGetValue("accessToken", out token);
        AccessToken current = AccessToken.CurrentAccessToken;
        return current != null && !string.IsNullOrEmpty(token) && current.TokenString == token ? current.UserId : null;
    }
}
