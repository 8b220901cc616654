/*
 * Picks one authentication backend by app type when the singleton is first built, then forwards
 * login, logout, reset, account linking and state queries to it. Backend login completion
 * initialises video ads and the perf-test id with the user id, and logout completion loads the
 * intro scene. The last login type is kept in PlayerPrefs, except on WebGL, where Facebook is
 * always reported.
 */
using System;
using UnityEngine;
using GlobalSlot.Authentication;
using PELDERIX = GlobalSlot.PELDERIX;


public class SlotAuthManager
{
    static SlotAuthManager _instance;
    static SlotAuthBase _auth;

    public SlotAuthManager()
    {            
    }

    public static SlotAuthManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SlotAuthManager();
                // LoadInstance must run before any member is used, because every forwarding member
                // dereferences _auth.
                _instance.LoadInstance();
            }
            return _instance;
        }
    }

    private void LoadInstance()
    {
        // Only the KR app type gets KRSlotAuth; every other app type falls through to
        // GlobalSlotAuth.
        if (Configuration.AppType == Configuration.AppTypes.DrametorSlotsKr)
        {
            _auth = new KRSlotAuth();
        }
        else
        {
            _auth = new GlobalSlotAuth();
        }

        // Handlers are attached once, since LoadInstance only runs when _instance is first
        // created.
        RegisterEvent();
    }

    private void RegisterEvent()
    {
        _auth.LoginCompleteEvent += OnCompleteLogin;
        _auth.LogoutCompleteEvent += OnCompleteLogout;
    }

    private void OnCompleteLogin(long userId)
    {
        VideoAdManager.Instance.Init(userId);
        PerftestManager.SetId(userId.ToString());
    }

    private void OnCompleteLogout()
    {
        MonoSingleton<SlotSceneManager>.Instance.LoadScene(PELDERIXSceneType.Intro);
    }

    public PELDERIX.AuthTypes LastLoggedInType
    {
        get
        {
            // The setter also skips WebGL, so nothing is stored there.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                return PELDERIX.AuthTypes.Facebook;
            }

            // Enum.Parse throws if the stored string no longer names a PELDERIX.AuthTypes member, so a
            // renamed or removed member makes this getter throw instead of returning Unknown.
            return PlayerPrefs.HasKey("slots.login")
                ? (PELDERIX.AuthTypes)Enum.Parse(typeof(PELDERIX.AuthTypes), PlayerPrefs.GetString("slots.login"))
                : PELDERIX.AuthTypes.Unknown;
        }
        set
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                PlayerPrefs.SetString("slots.login", value.ToString());
            }
        }
    }

    public bool IsLoggedIn
    {
        get { return _auth.IsLoggedIn; }
    }

    public string AuthKey
    {
        get { return _auth.AuthKey; }
    }

    public bool IsCertified
    {
        get
        {
            return _auth.IsCertified;
        }
    }

    public bool IsAuthenticated
    {
        get
        {
            // Example: logged in with key "abc" but not certified gives true for the global app
            // and false for KR.
            return Configuration.AppType == Configuration.AppTypes.DrametorSlotsKr
            ? IsLoggedIn && IsCertified && !string.IsNullOrEmpty(AuthKey)
            : IsLoggedIn && !string.IsNullOrEmpty(AuthKey);
        }
    }

    public void Reset()
    {
        _auth.Reset();
    }

    public void Login(PELDERIX.AuthTypes type, PELDERIX.OnCompleted callback)
    {
        // Test logins return without calling the backend, so the callback is never invoked.
        if (type == PELDERIX.AuthTypes.Test)
        {
            return;
        }

        // The login trace starts before delegating, so its timing includes the backend call.
        Analytics.TraceStartTime(Analytics.TraceTypes.LOGIN, string.Empty);
        _auth.Login(type, callback);
    }

    public void Logout()
    {
        _auth.Logout();
    }

    public void AccountLink(PELDERIX.AuthTypes type, bool isForced = false)
    {
        _auth.AccountLink(type, isForced);
    }
}
