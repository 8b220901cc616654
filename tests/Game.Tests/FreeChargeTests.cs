/*
 * Exercises the free-charge offerwall and the platform utility wrapper against fakes that the
 * constructor resets. Each test starts from a clean Host, HSPCore, HSPMessage and AtomObject, with
 * a fixed game server URL in the environment and player 42. Callbacks only arrive while
 * Host.RunFrame or RunUntil is pumping frames, so every asynchronous step is followed by one of
 * them. Web view and customer-centre calls are checked through HSPUiLauncher's Launched list,
 * whose URLs are built from the server URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using PELDERIX = GlobalSlot.PELDERIX;

public class FreeChargeTests
{
    /// <summary>
    /// Expected web view URLs are this base plus a path. EmptyUrlsOpenNoWebView clears
    /// GAME_SERVER_URL instead, to get empty URLs.
    /// </summary>
    private const string Server = "http://127.0.0.1:9/";

    /// <summary>
    /// Every fake that holds static state is reset so tests do not leak into each other.
    /// CreateInstance comes after HSPCore.Reset so the new instance is not cleared again.
    /// </summary>
    public FreeChargeTests()
    {
        Host.Reset();
        HSPCore.Reset();
        HSPMessage.Reset();
        AtomObject.Reset();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server);
        HSPCore.CreateInstance(Configuration.GAME_NO, Configuration.GAME_ID, Configuration.GAME_VERSION);
        // The offerwall test expects this id back as the string "42".
        GlobalData.player.userId = 42;
    }

    // The lobby's offerwall object: FreeChargeManager on the GameObject the offerwall calls back.
    private static FreeChargeManager MakeManager()
    {
        FreeChargeManager manager = new GameObject("AtomObject").AddComponent<FreeChargeManager>();
        // One frame lets the new component's start-up code run before the test calls it.
        Host.RunFrame();
        return manager;
    }

    /// <summary>
    /// Turns a callback-style call into a returned code. It pumps frames until the callback has
    /// fired and fails the test if it never does, so code.Value is always set on return.
    /// </summary>
    private static int Answer(Action<PELDERIX.OnCompleted> call)
    {
        int? code = null;
        call(c => code = c);
        Assert.True(Host.RunUntil(() => code.HasValue));
        return code.Value;
    }

    [Fact]
    public void OfferwallVideoChargeOpensTheFreeCoinVideoPopup()
    {
        FreeChargeManager manager = MakeManager();

        // Opening the view both initialises and shows the offerwall, passing the player id as a
        // string.
        manager.OpenFreeChargeView();
        Assert.True(AtomObject.Instance.IsOpen);
        Assert.Equal("42", AtomObject.Instance.UserId);

        // Finishing a video is what opens the free coin popup, which is found by the popup type's
        // name.
        AtomObject.Instance.FinishVideo();
        Assert.NotNull(GameObject.Find(PopupType.FreeCoinVideoPopup.ToString()));
    }

    [Fact]
    public void OfferwallIsInitialisedOnceAndItsCloseOpensNothing()
    {
        FreeChargeManager manager = MakeManager();
        manager.OpenFreeChargeView();
        // Closing and reopening must not initialise the offerwall a second time, so InitCount
        // stays at 1.
        AtomObject.Instance.Close();
        manager.OpenFreeChargeView();

        Assert.Equal(1, AtomObject.Instance.InitCount);
        // A close with no finished video opens no free coin popup.
        AtomObject.Instance.Close();
        Assert.Null(GameObject.Find(PopupType.FreeCoinVideoPopup.ToString()));
    }

    [Fact]
    public void SettingsReachThePlatform()
    {
        // Each setter reports NO_ERROR through its callback, after which the cached getter
        // reflects the new value.
        Assert.Equal(PELDERIX.NO_ERROR, Answer(c => HSPUtilWrapper.SetEnablePushReception(false, c)));
        Assert.False(HSPUtilWrapper.IsEnablePushReception);

        Assert.Equal(PELDERIX.NO_ERROR, Answer(c => HSPUtilWrapper.SetEnableAdPushReception(true, c)));
        // The ad push choice reaches HSPMessage as AdPushAgreed, not only the wrapper's cache.
        Assert.True(HSPMessage.AdPushAgreed);
        Assert.True(HSPUtilWrapper.IsEnableAdPushReception);

        // Launches are recorded in order: terms, then private policy, then customer centre. The
        // first web view is portrait, while the second passes false and so carries no _orientation
        // parameter.
        HSPUtilWrapper.OpenUrlWithWebView(HSPUtilWrapper.GetUrl(HSPUtilWrapper.URLs.TermsOfUse));
        HSPUtilWrapper.OpenUrlWithWebView(HSPUtilWrapper.GetUrl(HSPUtilWrapper.URLs.PrivatePolicy), false);
        HSPUtilWrapper.OpenCSCenter();
        List<HSPUiUri> launched = HSPUiLauncher.GetInstance().Launched;
        Assert.Equal(new[] { "webview", "webview", "supports.cscenter" }, launched.Select(u => u.Action));
        Assert.Equal(Server + "web/smart_terms_url", launched[0].Parameters["weburl"]);
        Assert.Equal("portrait", launched[0].Parameters["_orientation"]);
        Assert.False(launched[1].Parameters.ContainsKey("_orientation"));
        Assert.Equal(Server + "web/personal_info_collection_url", launched[1].Parameters["weburl"]);
    }

    [Fact]
    public void WebClientAsksTheNativeBridge()
    {
        // Only the bridge's own scheme is supported; an ordinary https URL is not.
        Assert.True(HSPWebClient.IsSupportedURI("hsp://close"));
        Assert.False(HSPWebClient.IsSupportedURI("https://example.com/"));

        var client = new WebClientCB();
        // Processing runs asynchronously, so frames are pumped until the callback stores a result.
        // A successful close must hand back a non-empty script.
        HSPWebClient.Process("hsp://close", client);
        Assert.True(Host.RunUntil(() => client.Result != null));
        Assert.True(client.Result.IsSuccess());
        Assert.False(string.IsNullOrEmpty(client.Script));
    }

    [Fact]
    public void AdPushCacheKeepsTheServersAnswerAndStaysOnFailure()
    {
        // The server first agrees, so the cached flag becomes true once frames run.
        HSPMessage.AdPushAgreed = true;
        HSPUtilWrapper.UpdateAdPushReceptionSetting();
        Assert.True(Host.RunUntil(() => HSPUtilWrapper.IsEnableAdPushReception));

        // The server would now answer false, but the request fails. Three frames later the cache
        // still holds true, because a failed update leaves it as it was.
        HSPMessage.AdPushAgreed = false;
        HSPMessage.FailNext(PlatformCommon.Code.HSP_CONNECTION_FAIL);
        HSPUtilWrapper.UpdateAdPushReceptionSetting();
        Host.RunFrames(3);
        Assert.True(HSPUtilWrapper.IsEnableAdPushReception);

        // A failing setter also returns the failure code to its callback and leaves the cached
        // value at true.
        HSPMessage.FailNext(PlatformCommon.Code.HSP_CONNECTION_FAIL);
        Assert.Equal(PlatformCommon.Code.HSP_CONNECTION_FAIL, Answer(c => HSPUtilWrapper.SetEnableAdPushReception(false, c)));
        Assert.True(HSPUtilWrapper.IsEnableAdPushReception);
    }

    [Fact]
    public void EmptyUrlsOpenNoWebView()
    {
        // Without GAME_SERVER_URL the URLs come out empty. Certification answers URI_ERROR, and
        // opening an empty URL launches nothing.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);

        Assert.Equal(PELDERIX.URI_ERROR, Answer(HSPUtilWrapper.CertifyWithWebView));
        HSPUtilWrapper.OpenUrlWithWebView(HSPUtilWrapper.GetUrl(HSPUtilWrapper.URLs.CS));
        Assert.Empty(HSPUiLauncher.GetInstance().Launched);
    }

    /// <summary>
    /// Records what HSPWebClient hands back. Result stays null until the callback runs, which is
    /// what the test polls on.
    /// </summary>
    private class WebClientCB : HSPWebClient.HSPWebClientCB
    {
        public string Script;
        public HSPResult Result;

        public void OnResult(string javaScript, HSPResult result)
        {
            Script = javaScript;
            Result = result;
        }
    }
}
