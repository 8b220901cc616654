/*
 * Drives login, logout, account linking and the handling of platform login errors through
 * SlotAuthManager and HSPAuthWrapper, against a GameServerHost started fresh for each test. The
 * fakes for Host, HSPCore, Facebook and Android permissions are reset first. Results come either
 * through the login callback or as popups, which the helpers find by name and press by button
 * index while frames are pumped. Scene loads are recorded through Host.SceneLoading so a test can
 * check which scene a flow ends in. Dispose restores the platform, app type and server address, so
 * a test that switches to Android or the Kr app type leaves nothing behind.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Facebook.Unity;
using GameServer;
using UnityEngine;
using Xunit;
using PELDERIX = GlobalSlot.PELDERIX;

public class LoginTests : IDisposable
{
    // SlotAuthManager picks its provider by app type once, on first use; a test of another app type starts afresh.
    private static readonly FieldInfo AuthManager = typeof(SlotAuthManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);

    private readonly GameServerHost _server;
    /// <summary>
    /// Names of the scenes the game asked to load, in order, filled by the handler added at the end
    /// of the constructor.
    /// </summary>
    private readonly List<string> _scenes = new List<string>();

    public LoginTests()
    {
        Host.Reset();
        HSPCore.Reset();
        FB.Reset();
        AndroidPermissions.Reset();
        // A fresh server per test means player records and the login, logout and switch counts all
        // start from nothing.
        _server = GameServerHost.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.Url);
        // Clearing ServerAddress undoes any address an earlier test set.
        Configuration.ServerAddress = null;
        Configuration.Zone = Configuration.Zones.Alpha;
        // UseAppType also drops the cached SlotAuthManager, so the manager is rebuilt for the
        // Global app type.
        UseAppType(Configuration.AppTypes.DrametorSlotsGlobal);
        GlobalData.PlayMode = PELDERIX.PlayModes.Online;
        GlobalData.player = new PlayerData();
        // Initialises the wrapper with this test's zone and market before any login is attempted.
        HSPAuthWrapper.Init(Configuration.GAME_NO, Configuration.GAME_ID, Configuration.GAME_VERSION, Configuration.Zone, Configuration.Market, SlotUtil.Log.LogLevels.High);
        Host.SceneLoading += name => _scenes.Add(name);
    }

    public void Dispose()
    {
        Host.Reset();
        // Tests may switch the platform to Android, so it is put back to the Linux player for
        // later tests.
        Application.platform = RuntimePlatform.LinuxPlayer;
        UseAppType(Configuration.AppTypes.DrametorSlotsGlobal);
        Configuration.ServerAddress = null;
        _server.Stop();
    }

    private static void UseAppType(Configuration.AppTypes type)
    {
        Configuration.AppType = type;
        // The field is static, so both the target and the new value are null; the next
        // SlotAuthManager.Instance builds a manager for the current app type.
        AuthManager.SetValue(null, null);
    }

    private static bool PopupOpen
    {
        // Any child under PopupManager counts as an open popup, so a popup left over from an
        // earlier step would also count.
        get { return PopupManager.Instance.transform.childCount > 0; }
    }

    // Logs in as the game does and runs frames until the callback comes or a popup opens.
    private static int? Login(PELDERIX.AuthTypes type)
    {
        // Returns null when a popup opened before the callback came, which tests read as the flow
        // waiting on a button. RunUntil's result is ignored, so a timeout also gives null.
        int? code = null;
        SlotAuthManager.Instance.Login(type, c => code = c);
        Host.RunUntil(() => code != null || PopupOpen);
        return code;
    }

    private static void Tap(string popup, int button)
    {
        // Buttons are children named "Button" plus the index. The three frames afterwards let the
        // button's handler, and whatever it starts, run.
        GameObject found = GameObject.Find(popup);
        Assert.NotNull(found);
        EventDelegate.Execute(found.transform.Find("Button" + button).GetComponent<UIButton>().onClick);
        Host.RunFrames(3);
    }

    private static void LinkFacebook()
    {
        // The link flow is only followed as far as a popup opening, either the success popup or
        // the login popup; callers then tap it or read it.
        SlotAuthManager.Instance.AccountLink(PELDERIX.AuthTypes.Facebook);
        Assert.True(Host.RunUntil(() => PopupOpen));
    }

    [Fact]
    public void GuestLoginReachesTheServerAndSetsThePlayerAndSession()
    {
        IntroScene intro = new GameObject("Intro").AddComponent<IntroScene>();
        // Two frames let the intro start up before the login is asked of it.
        Host.RunFrames(2);

        intro.Login(PELDERIX.AuthTypes.Guest);

        // Success shows as the lobby being loaded. The server's record for the new userId must
        // match the client: sno is the platform member number, and coin is the server's value.
        Assert.True(Host.RunUntil(() => _scenes.Contains(SceneRegistry.Lobby)));
        Dictionary<string, object> player = _server.Players[GlobalData.player.userId];
        Assert.Equal(HSPCore.MemberNo, player["sno"]);
        Assert.Equal(HSPCore.MemberNo, GlobalData.player.sno);
        Assert.Equal(player["coin"], GlobalData.player.coin);
        Assert.True(GlobalData.player.isNewUser);
        Assert.True(SlotAuthManager.Instance.IsAuthenticated);
        Assert.Equal(PELDERIX.AuthTypes.Guest, SlotAuthManager.Instance.LastLoggedInType);
        // The video ad manager is also given the user id on login.
        Assert.Equal(GlobalData.player.userId, VideoAdManager.Instance.UserId);
    }

    [Fact]
    public void IntroLogsInAgainOnlyWhenTheLastLoginIsKnown()
    {
        new GameObject("Intro").AddComponent<IntroScene>();
        // With no last login known, ten frames of the intro reach the server zero times.
        Host.RunFrames(10);
        Assert.Equal(0, _server.LoginCount);

        Assert.Equal(0, Login(PELDERIX.AuthTypes.Guest));
        // The last login survives the manager being rebuilt, so the second intro logs in by
        // itself. The server then sees a second login for the same user, who is no longer new.
        long userId = GlobalData.player.userId;
        UseAppType(Configuration.AppTypes.DrametorSlotsGlobal);
        new GameObject("Intro").AddComponent<IntroScene>();

        Assert.True(Host.RunUntil(() => _server.LoginCount == 2 && SlotAuthManager.Instance.IsLoggedIn));
        Assert.Equal(userId, GlobalData.player.userId);
        Assert.False(GlobalData.player.isNewUser);
    }

    [Fact]
    public void LogoutSendsThePacketAndLoadsIntro()
    {
        // The Facebook fake is initialised before a Facebook login.
        FBWrapper.Init();
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Facebook));

        // Logout only asks for confirmation. Button 0 of FBLogout confirms, after which the packet
        // is sent, both sessions end, Intro loads and the last login becomes Unknown.
        SlotAuthManager.Instance.Logout();
        Tap("FBLogout", 0);

        Assert.True(Host.RunUntil(() => _scenes.Contains(SceneRegistry.Intro)));
        Assert.Equal(1, _server.LogoutCount);
        Assert.False(HSPCore.IsLoggedIn);
        Assert.False(FB.IsLoggedIn);
        Assert.False(SlotAuthManager.Instance.IsLoggedIn);
        Assert.Equal(PELDERIX.AuthTypes.Unknown, SlotAuthManager.Instance.LastLoggedInType);
    }

    [Fact]
    public void LogoutNeedsAFacebookAccountAndTheConfirmation()
    {
        // A guest has no Facebook account, so Logout opens no popup at all.
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Guest));
        SlotAuthManager.Instance.Logout();
        Host.RunFrames(5);
        Assert.False(PopupOpen);

        FBWrapper.Init();
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Facebook));
        SlotAuthManager.Instance.Logout();
        // Button 1 declines, leaving both sessions logged in and the server's logout count at
        // zero.
        Tap("FBLogout", 1);

        Assert.True(SlotAuthManager.Instance.IsLoggedIn);
        Assert.True(HSPCore.IsLoggedIn);
        Assert.Equal(0, _server.LogoutCount);
    }

    [Fact]
    public void LinkMapsTheAccountAndSwitchesItOnTheServer()
    {
        FBWrapper.Init();
        // The link maps Facebook onto the guest's existing userId rather than creating a new
        // player.
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Guest));
        long userId = GlobalData.player.userId;

        LinkFacebook();
        // Dismissing the success popup loads the lobby. The server's record now stores loginType 2
        // and the Facebook player id.
        Tap("AccountLinkSuccess", 0);

        Assert.Contains(SceneRegistry.Lobby, _scenes);
        Assert.Equal(2L, _server.Players[userId]["loginType"]);
        Assert.Equal(FB.PlayerId, _server.Players[userId]["idpUserId"]);
        Assert.Equal((int)PELDERIX.AuthTypes.Facebook, GlobalData.player.loginType);
        Assert.Equal(PELDERIX.AuthTypes.Facebook, SlotAuthManager.Instance.LastLoggedInType);
        Assert.True(GlobalData.IsFirstLinkedAccount);

        // The Facebook login now reaches the same player.
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Facebook));
        Assert.Equal(userId, GlobalData.player.userId);
    }

    [Theory]
    [InlineData(0, false, 0)]
    [InlineData(0, true, 11102)]
    [InlineData(16389, false, 10100)]
    [InlineData(4097, false, 10001)]
    [InlineData(4098, false, 10000)]
    [InlineData(8194, false, 11101)]
    [InlineData(8195, false, 11102)]
    [InlineData(8196, false, 11103)]
    [InlineData(8199, false, 11104)]
    [InlineData(16385, false, 16385)]
    public void HspLoginCodesBecomeGameCodes(int hspCode, bool newerClient, int expected)
    {
        // The fake platform answers the next login with hspCode, and the wrapper maps it to a game
        // code. For example, 0 stays 0, but 0 while a newer client exists gives 11102, the same
        // code that 8195 gives.
        HSPCore.AnswerNextLogin(hspCode);
        if (newerClient)
        {
            // This launching state turns an otherwise successful login into 11102.
            HSPServiceProperties.LaunchingState = HSPServiceProperties.HSPLaunchingState.HSP_LAUNCHINGSTATE_CLIENT_LATESET_VERSION_EXIST;
        }
        int? code = null;

        HSPAuthWrapper.Login(PELDERIX.AuthTypes.Guest, c => code = c);

        Assert.True(Host.RunUntil(() => code != null));
        Assert.Equal(expected, code);
    }

    [Theory]
    [InlineData(16389, "LoginCancelled", 10100, true)]
    [InlineData(8194, "UpdateRequired", null, true)]
    [InlineData(8196, "PlatformMaintenance", null, true)]
    [InlineData(8199, "SystemError", 11104, true)]
    [InlineData(4097, "ConnectionError", 10001, false)]
    [InlineData(4098, "TimeoutError", 10000, false)]
    [InlineData(16385, "LoginFailed", 16385, false)]
    [InlineData(0, "LoginCancelled", 10100, true, PELDERIX.AuthTypes.Facebook)]
    public void LoginFailuresOpenTheirPopup(int hspCode, string popup, int? expected, bool keepsLastLogin, PELDERIX.AuthTypes type = PELDERIX.AuthTypes.Guest)
    {
        // Guest is set beforehand so the test can tell whether the failure cleared the last login;
        // keepsLastLogin says which codes keep it.
        SlotAuthManager.Instance.LastLoggedInType = PELDERIX.AuthTypes.Guest;
        HSPCore.AnswerNextLogin(hspCode);
        // In the Facebook row the platform answers 0, but the Facebook login itself is cancelled,
        // which must lead to the same popup and code as 16389.
        FB.CancelNextLogin = type == PELDERIX.AuthTypes.Facebook;
        int? code = null;
        SlotAuthManager.Instance.Login(type, c => code = c);
        // The callback waits on the popup: code stays null until its button is pressed.
        Assert.True(Host.RunUntil(() => PopupOpen));
        Assert.Null(code);

        Tap(popup, 0);

        // Rows with a null expected never call back. UpdateRequired opens the install URL,
        // PlatformMaintenance quits, and no row reaches the game server.
        Assert.Equal(expected, code);
        Assert.Equal(keepsLastLogin, SlotAuthManager.Instance.LastLoggedInType == PELDERIX.AuthTypes.Guest);
        Assert.Equal(popup == "UpdateRequired", Host.OpenedUrls.Contains(HSPUtilWrapper.InstallUrl));
        Assert.Equal(popup == "PlatformMaintenance", Host.QuitCalled);
        Assert.Equal(0, _server.LoginCount);
    }

    [Fact]
    public void UpdateRecommendedOffersTheStoreThenLogsIn()
    {
        // 8195 opens UpdateRecommended. Its left button opens the store and still completes the
        // login with 0.
        HSPCore.AnswerNextLogin(8195);
        int? code = null;
        SlotAuthManager.Instance.Login(PELDERIX.AuthTypes.Guest, c => code = c);
        Assert.True(Host.RunUntil(() => PopupOpen));

        Tap("UpdateRecommended", PELDERIXPopup.LEFT_BUTTON);

        Assert.True(Host.RunUntil(() => code != null));
        Assert.Equal(0, code);
        Assert.Contains(HSPUtilWrapper.InstallUrl, Host.OpenedUrls);
    }

    [Fact]
    public void ServerMaintenanceOnLoginShowsTheNoticeAndQuits()
    {
        // The server answers the login with status 500 and code 6 in the body. The game shows the
        // body's message in the Maintenance popup, and pressing it quits without logging in.
        _server.FailNext("login", 500, "{\"code\":6,\"message\":\"Back at ten\"}");

        // Login returns null because the popup opened and the callback never came.
        Assert.Null(Login(PELDERIX.AuthTypes.Guest));
        Assert.Contains("Back at ten", GameObject.Find("Maintenance").GetComponent<UILabel>().text);
        Tap("Maintenance", 0);

        Assert.True(Host.QuitCalled);
        Assert.False(SlotAuthManager.Instance.IsLoggedIn);
    }

    [Fact]
    public void KrLoginAsksForTermsThenCertification()
    {
        // The Kr app type adds a terms step and a certification step. By the time the Certify
        // popup opens, the terms agreement is stored in PlayerPrefs as 1.
        UseAppType(Configuration.AppTypes.DrametorSlotsKr);
        int? code = null;
        SlotAuthManager.Instance.Login(PELDERIX.AuthTypes.Guest, c => code = c);
        Assert.True(Host.RunUntil(() => PopupOpen));
        Assert.Equal(1, PlayerPrefs.GetInt("slots.terms-agree"));

        // Button 0 opens the certification web view at the reauth URL. Marking the player
        // certified and closing the web view lets the login finish with 0.
        Tap("Certify", 0);
        HSPUiUri webView = HSPUiLauncher.GetInstance().Launched[0];
        Assert.Equal(HSPUtil.GetToastUserAuthValidUrl(HSPUtil.HSPToastAuthType.REAUTH_TYPE), webView.Parameters["weburl"]);
        HSPUtil.Certified = true;
        HSPUiLauncher.GetInstance().Close();

        Assert.True(Host.RunUntil(() => code != null));
        Assert.Equal(0, code);
        Assert.True(SlotAuthManager.Instance.IsAuthenticated);
    }

    [Theory]
    [InlineData(false, false, 10100)]
    [InlineData(true, true, 0)]
    public void KrTermsDeclinedCancelAndACertifiedPlayerGoesStraightIn(bool agrees, bool certified, int expected)
    {
        // Declining the terms ends in LoginCancelled with 10100 and leaves no last login.
        // Agreeing, with a player already certified, skips every popup and logs in with 0.
        UseAppType(Configuration.AppTypes.DrametorSlotsKr);
        HSPUtil.AgreesToTerms = agrees;
        HSPUtil.Certified = certified;
        int? code = null;

        SlotAuthManager.Instance.Login(PELDERIX.AuthTypes.Guest, c => code = c);
        // A declined row stops at a popup, and an accepted row stops at the callback.
        Host.RunUntil(() => code != null || PopupOpen);
        if (!agrees)
        {
            Tap("LoginCancelled", 0);
        }

        Assert.Equal(expected, code);
        Assert.Equal(agrees, SlotAuthManager.Instance.IsAuthenticated);
        Assert.Equal(agrees, SlotAuthManager.Instance.LastLoggedInType == PELDERIX.AuthTypes.Guest);
    }

    [Theory]
    [InlineData(true, ErrorCode.NOT_ALLOWED_PERMISSION)]
    [InlineData(false, 0)]
    public void GoogleLoginNeedsTheRuntimePermission(bool refused, int expected)
    {
        // Google login is checked on Android for the Kr app type. Certification is already done,
        // so the only remaining gate is the GET_ACCOUNTS permission.
        UseAppType(Configuration.AppTypes.DrametorSlotsKr);
        Application.platform = RuntimePlatform.Android;
        HSPUtil.Certified = true;
        if (refused)
        {
            // A refused permission opens LoginFailed and returns NOT_ALLOWED_PERMISSION without a
            // platform login.
            AndroidPermissions.Refused.Add("android.permission.GET_ACCOUNTS");
        }
        int? code = null;

        SlotAuthManager.Instance.Login(PELDERIX.AuthTypes.Google, c => code = c);
        Host.RunUntil(() => code != null || PopupOpen);
        if (refused)
        {
            Tap("LoginFailed", 0);
        }

        Assert.Equal(expected, code);
        Assert.Equal(!refused, HSPCore.IsLoggedIn);
    }

    [Fact]
    public void MappingAskedDuringRestoreSessionWaitsThenRuns()
    {
        // A guest session plus a finished Facebook login provide the access token that mapping
        // needs.
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Guest));
        int? fbCode = null;
        FBWrapper.Login(c => fbCode = c);
        Assert.True(Host.RunUntil(() => fbCode != null));
        var events = new List<string>();

        // Two mappings are asked for while the restore is still running. Only the later one runs,
        // after the restore, and the earlier one's callback never fires, so the events are
        // restored then mapped.
        HSPAuthWrapper.RestoreSession(c => events.Add("restored " + c));
        HSPAuthWrapper.AccountMapping(PELDERIX.AuthTypes.Facebook, false, FBWrapper.AccessToken, (c, prev) => events.Add("dropped " + c));
        HSPAuthWrapper.AccountMapping(PELDERIX.AuthTypes.Facebook, false, FBWrapper.AccessToken, (c, prev) => events.Add("mapped " + c));
        // The mapping has not run yet, so the wrapper still reports Guest.
        Assert.Equal(PELDERIX.AuthTypes.Guest, HSPAuthWrapper.LoggedInType);

        Assert.True(Host.RunUntil(() => events.Count == 2));
        // Extra frames leave time for a late dropped event, which must not appear.
        Host.RunFrames(3);
        Assert.Equal(new[] { "restored 0", "mapped 0" }, events);
        Assert.Equal(PELDERIX.AuthTypes.Facebook, HSPAuthWrapper.LoggedInType);
    }

    [Fact]
    public void FacebookOfAnotherPlayerOpensTheLoginPopupThenForcedLinkMovesIt()
    {
        FBWrapper.Init();
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Guest));
        long firstMember = HSPCore.MemberNo;
        LinkFacebook();
        Tap("AccountLinkSuccess", 0);

        // After HSPCore.Reinstall and a rebuilt manager, the next guest login creates a second
        // player.
        HSPCore.Reinstall();
        UseAppType(Configuration.AppTypes.DrametorSlotsGlobal);
        Assert.Equal(0, Login(PELDERIX.AuthTypes.Guest));
        long secondUser = GlobalData.player.userId;
        LinkFacebook();

        // Linking the same Facebook account now finds it held by the first member. The login popup
        // names that member, and the server counts one switch.
        Assert.Equal("LoginPopup " + firstMember, GameObject.Find("LoginPopup").GetComponent<UILabel>().text);
        Assert.Equal(1, _server.SwitchCount);

        // Passing true forces the link, which moves the Facebook id onto the second player.
        SlotAuthManager.Instance.AccountLink(PELDERIX.AuthTypes.Facebook, true);
        Assert.True(Host.RunUntil(() => GameObject.Find("AccountLinkSuccess") != null));
        Assert.Equal(FB.PlayerId, _server.Players[secondUser]["idpUserId"]);
    }
}
