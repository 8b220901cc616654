/*
 * Checks NetworkController's transport against a GameServerHost: request fields and the session
 * header, zlib in the real zone, retries, HTTP error statuses and the popup each opens, the
 * profile image upload, ResponseHandler's side effects and offline play. The constructor puts a
 * player with userId 7, a known balance and a known bet in the lobby, and points ServerAddress at
 * the test server. Dispose puts the zone, app type and play mode back. Send and Tap act on the
 * game's popups by name while frames are pumped, and loaded scene names are kept to check where an
 * error leads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using PELDERIX = GlobalSlot.PELDERIX;

public class NetworkTests : IDisposable
{
    private readonly GameServerHost _server;
    private readonly List<string> _scenes = new List<string>();

    public NetworkTests()
    {
        Host.Reset();
        HSPCore.Reset();
        // SlotAuthManager is reset so no session from an earlier test is sent.
        SlotAuthManager.Instance.Reset();
        _server = GameServerHost.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.Url);
        Configuration.ServerAddress = _server.Url;
        Configuration.Zone = Configuration.Zones.Alpha;
        Configuration.AppType = Configuration.AppTypes.DrametorSlotsGlobal;
        GlobalData.PlayMode = PELDERIX.PlayModes.Online;
        // Starting in the lobby makes the error path's return to Intro visible. The maintenance
        // flag is cleared so the notice can show in this test.
        GlobalData.currentScene = PELDERIXSceneType.Lobby;
        GlobalData.DidNotifyMaintenanceSchedule = false;
        GlobalData.player = new PlayerData { userId = 7, coin = 1000000, currentBetIndex = 2, currentBetCoin = 5000 };
        // The quest queue is static and is emptied here so the queue asserts count only this
        // test's items.
        QuestProgressManager.Queued.Clear();
        Host.SceneLoading += name => _scenes.Add(name);
    }

    public void Dispose()
    {
        Host.Reset();
        Configuration.ServerAddress = null;
        Configuration.Zone = Configuration.Zones.Alpha;
        Configuration.AppType = Configuration.AppTypes.DrametorSlotsGlobal;
        GlobalData.PlayMode = PELDERIX.PlayModes.Online;
        _server.Stop();
    }

    // Sends through the game's NetworkController and runs frames until a callback came or a popup opened (or the
    // time is up).
    private NetworkResponse Send(IPacket packet, bool withErrorCallback = true, int timeout = 10, float wait = 10f)
    {
        NetworkResponse result = null;
        // One delegate serves both success and error, so either lands in result. Without the error
        // callback, errors show only as popups and Send returns null.
        NetworkController.OnNetworkResponse done = response => result = response;
        NetworkController.Instance.Send(packet, done, withErrorCallback ? done : null, timeout);
        // RunUntil's outcome is ignored, so a caller that expects nothing at all passes a short
        // wait.
        Host.RunUntil(() => result != null || PopupManager.Instance.transform.childCount > 0, wait);
        return result;
    }

    private static void Tap(string popup, int button)
    {
        GameObject found = GameObject.Find(popup);
        Assert.NotNull(found);
        EventDelegate.Execute(found.transform.Find("Button" + button).GetComponent<UIButton>().onClick);
    }

    [Fact]
    public void PacketReachesTheServerAndTheReplyTheCallback()
    {
        Dictionary<string, object> seen = null;
        _server.Handle("getLobbyInfo", request => { seen = request; return GameServerHost.Ok(); });

        NetworkResponse response = Send(new NET_GetLobbyInfo_C2S());

        Assert.Equal(ErrorCode.COMMON_SUCCESS, response.code);
        Assert.Equal(0, JsonUtility.FromJson<NET_GetLobbyInfo_S2C>(response.dataAsText).resultCode);
        // Every packet carries userId and appVer 100. Without a login, no __session field is sent.
        Assert.Equal(7L, seen["userId"]);
        Assert.Equal(100L, seen["appVer"]);
        Assert.False(seen.ContainsKey("__session"));
    }

    [Fact]
    public void SessionHeaderGoesOnceLoggedIn()
    {
        Dictionary<string, object> seen = null;
        _server.Handle("getLobbyInfo", request => { seen = request; return GameServerHost.Ok(); });
        // An intro and a guest login create the session. Afterwards the AuthKey goes out as
        // __session, and userId follows the logged-in player.
        new GameObject("Intro").AddComponent<IntroScene>();
        Host.RunFrame();
        int code = -1;
        SlotAuthManager.Instance.Login(PELDERIX.AuthTypes.Guest, c => code = c);
        Assert.True(Host.RunUntil(() => code == PELDERIX.NO_ERROR));

        Send(new NET_GetLobbyInfo_C2S());

        Assert.Equal(SlotAuthManager.Instance.AuthKey, seen["__session"]);
        Assert.Equal(GlobalData.player.userId, seen["userId"]);
    }

    [Fact]
    public void RealZoneSendsAndReadsZlib()
    {
        // In the Real zone zipPacket is set and traffic goes through zlib, yet the decoded slot
        // info reads the same as elsewhere.
        Configuration.Zone = Configuration.Zones.Real;

        NetworkResponse response = Send(new NET_GetSlotInfo_C2S());

        NET_GetSlotInfo_S2C slotInfo = JsonUtility.FromJson<NET_GetSlotInfo_S2C>(response.dataAsText);
        Assert.True(NetworkController.Instance.zipPacket);
        Assert.Equal(7, slotInfo.userData.userId);
        Assert.Equal(5, slotInfo.slot.window.standard.reelCount);

        // A gateway's plain error page in front of the server still takes the error path.
        _server.FailNext("getLobbyInfo", 502, "<html><body>502 Bad Gateway</body></html>", true);
        // Although an error callback is given, this failure answers with the ServerError popup
        // only.
        Assert.Null(Send(new NET_GetLobbyInfo_C2S()));
        Assert.NotNull(GameObject.Find("ServerError"));
    }

    [Fact]
    public void ProfileImageIsPutOnTheServer()
    {
        NetworkResponse result = null;
        byte[] image = { 0x89, 0x50, 0x4E, 0x47 };

        // The server must store exactly these bytes under userId 7.
        NetworkController.Instance.UploadProfileImage(image, response => result = response, response => result = response);

        Assert.True(Host.RunUntil(() => result != null));
        Assert.Equal(ErrorCode.COMMON_SUCCESS, result.code);
        Assert.Equal(image, _server.ProfileImages[7]);
    }

    [Fact]
    public void DroppedRepliesAreRetriedThreeTimesThenFail()
    {
        // Three dropped replies are absorbed by retries, and the fourth attempt succeeds. Four
        // dropped replies exhaust them, and the error callback gets CONNECTION_FAIL.
        for (int i = 0; i < 3; i++)
        {
            _server.FailNext("getLobbyInfo", 0, null);
        }
        Assert.Equal(ErrorCode.COMMON_SUCCESS, Send(new NET_GetLobbyInfo_C2S()).code);

        for (int i = 0; i < 4; i++)
        {
            _server.FailNext("getLobbyInfo", 0, null);
        }
        Assert.Equal(ErrorCode.CONNECTION_FAIL, Send(new NET_GetLobbyInfo_C2S()).code);

        // A server started and then stopped leaves an address nothing answers on. With no error
        // callback, the ConnectionError popup opens and its button loads Intro.
        GameServerHost gone = GameServerHost.Start();
        gone.Stop();
        Configuration.ServerAddress = gone.Url;
        Send(new NET_GetLobbyInfo_C2S(), false);
        Tap("ConnectionError", 0);
        Assert.Equal(new[] { "Intro" }, _scenes);
    }

    [Fact]
    public void ServerStatusesTakeTheirErrorPaths()
    {
        // A 500 with a JSON body hands the body's code and message to the error callback.
        _server.FailNext("getLobbyInfo", 500, "{\"code\":77,\"message\":\"no such machine\"}");
        NetworkResponse error = Send(new NET_GetLobbyInfo_C2S());
        Assert.Equal(77, error.code);
        Assert.Equal("no such machine", error.message);

        // A 403 with an empty body neither calls back nor opens a popup, so a one-second wait is
        // enough to see that nothing happens.
        _server.FailNext("getLobbyInfo", 403, "");
        Assert.Null(Send(new NET_GetLobbyInfo_C2S(), true, 10, 1f));
        Assert.Equal(0, PopupManager.Instance.transform.childCount);

        // A 503 opens ServerError, whose button returns to Intro and sets the current scene.
        _server.FailNext("getLobbyInfo", 503, "");
        Assert.Null(Send(new NET_GetLobbyInfo_C2S()));
        Tap("ServerError", 0);
        Assert.Equal(new[] { "Intro" }, _scenes);
        Assert.Equal(PELDERIXSceneType.Intro, GlobalData.currentScene);
    }

    [Fact]
    public void TimeoutOpensTimeoutErrorAfterTheRetries()
    {
        // Four hung replies with a one-second timeout outlast the retries, so the TimeoutError
        // popup opens.
        for (int i = 0; i < 4; i++)
        {
            _server.HangNext("getLobbyInfo");
        }
        Send(new NET_GetLobbyInfo_C2S(), false, 1);
        Assert.NotNull(GameObject.Find("TimeoutError"));
    }

    [Fact]
    public void ErrorCodesSixEightAndTwelveQuitOrOpenTheInstallUrl()
    {
        foreach (int code in new[] { 6, 12 })
        {
            // Host.Reset on each pass clears QuitCalled, so the second code's quit is its own.
            Host.Reset();
            _server.FailNext("getLobbyInfo", 500, "{\"code\":" + code + ",\"message\":\"down\"}");
            Send(new NET_GetLobbyInfo_C2S(), false);
            // Code 6 opens Maintenance and 12 opens MultiDevice, and button 0 of either quits.
            // Code 8 opens UpdateRequired, whose button opens only the install URL.
            Tap(code == 6 ? "Maintenance" : "MultiDevice", 0);
            Assert.True(Host.QuitCalled);
        }

        _server.FailNext("getLobbyInfo", 500, "{\"code\":8,\"message\":\"\"}");
        Send(new NET_GetLobbyInfo_C2S(), false);
        Tap("UpdateRequired", 0);
        Assert.Equal(new[] { HSPUtilWrapper.InstallUrl }, Host.OpenedUrls);
    }

    [Fact]
    public void ResponseHandlerShowsMaintenanceOnceAndQueuesSpinQuests()
    {
        // The notice shows minutes until the start and the window's length. Starting in 30 minutes
        // and ending in 90 gives the label 30 60.
        string soon = DateTime.UtcNow.AddMinutes(30).ToString("o");
        string over = DateTime.UtcNow.AddMinutes(90).ToString("o");
        _server.Handle("getLobbyInfo", request => new Dictionary<string, object>
        {
            { "resultCode", 0L },
            { "maintenanceNotify", new Dictionary<string, object> { { "isMaintenanceSoon", true }, { "beginTime", soon }, { "endTime", over } } },
            { "dailyQuestNotify", new List<object> { new Dictionary<string, object>() } }
        });
        NetworkResponse response = Send(new NET_GetLobbyInfo_C2S());

        // A login reply shows no notice from this data, while the lobby reply does.
        new ResponseHandler<NET_Login_S2C>(response);
        Assert.Null(GameObject.Find("MaintenanceNotice"));
        new ResponseHandler<NET_GetLobbyInfo_S2C>(response);
        Assert.Equal("MaintenanceNotice 30 60", GameObject.Find("MaintenanceNotice").GetComponent<UILabel>().text);
        // Once the notice is dismissed, the same lobby reply does not show it again.
        Tap("MaintenanceNotice", 0);
        Host.RunFrame();
        new ResponseHandler<NET_GetLobbyInfo_S2C>(response);
        Assert.Null(GameObject.Find("MaintenanceNotice"));

        // A spin reply queues its one daily quest notification, and a later lobby reply empties
        // the queue.
        new ResponseHandler<NET_Spin_S2C>(response);
        Assert.Single(QuestProgressManager.Queued);
        new ResponseHandler<NET_GetLobbyInfo_S2C>(response);
        Assert.Empty(QuestProgressManager.Queued);
    }

    [Fact]
    public void OfflinePlayAnswersSpinsFromLocalDataAndKeepsTheBalance()
    {
        // With the Kr app type and no internet, the request fails into the OfflineMode popup. Spin
        // outcomes are then read from the log.
        Configuration.AppType = Configuration.AppTypes.DrametorSlotsKr;
        Application.internetReachability = NetworkReachability.NotReachable;
        List<string> log = new List<string>();
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(condition);
        Application.logMessageReceived += onLog;

        Assert.Null(Send(new NET_GetSlotInfo_C2S()));
        // Button 0 switches to offline play and loads the lobby.
        Tap("OfflineMode", 0);
        Assert.Equal(PELDERIX.PlayModes.Offline, GlobalData.PlayMode);
        Assert.Equal(new[] { "Lobby" }, _scenes);

        // Each offline spin's balance builds on the one before: the bet goes, the sample round's wins come.
        SlotsGameManager game = new GameObject("Game").AddComponent<SlotsGameManager>();
        Assert.True(Host.RunUntil(() => game.Reels != null));
        long coin = GlobalData.player.coin;
        for (int spin = 1; spin <= 2; spin++)
        {
            // Each spin logs its stops and new balance. The expected balance adds the sample
            // round's win times currentBetIndex+1 and takes off currentBetCoin: with index 2 and
            // bet 5000, a round paying 40 adds 120 and takes away 5000.
            game.Spin();
            Assert.True(Host.RunUntil(() => log.Count(l => l == "Spin complete") == spin));
            string[] result = log.Last(l => l.StartsWith("Spin result")).Split("stops ")[1].Split("; coins ");
            coin += Won(result[0]) * (GlobalData.player.currentBetIndex + 1) - GlobalData.player.currentBetCoin;
            Assert.Equal(coin, long.Parse(result[1]));
        }
        Application.logMessageReceived -= onLog;
        // The offline lobby answer reports the same balance, so the offline data keeps it between
        // requests.
        Assert.Equal(coin, JsonUtility.FromJson<NET_GetLobbyInfo_S2C>(Send(new NET_GetLobbyInfo_C2S()).dataAsText).userData.coin);
    }

    // What the sample round with these stops pays at the first bet index.
    private static long Won(string stops)
    {
        // Searches the thirty sample rounds, Data/s0 to Data/s29, for the one whose er list joins
        // to these stops. Single throws if none or more than one match.
        Dictionary<string, object> round = Enumerable.Range(0, 30)
            .Select(i => (Dictionary<string, object>)((Dictionary<string, object>)MiniJSON.Json.Deserialize(Resources.Load<TextAsset>("Data/s" + i).text))["spinResult"])
            .Single(r => string.Join(", ", (List<object>)r["er"]) == stops);
        // The win is the sum of the a field of each entry in w.
        return ((List<object>)round["w"]).Sum(w => (long)((Dictionary<string, object>)w)["a"]);
    }

    [Fact]
    public void OfflinePopupsSecondButtonReturnsToTheIntro()
    {
        Configuration.AppType = Configuration.AppTypes.DrametorSlotsKr;
        Application.internetReachability = NetworkReachability.NotReachable;

        Send(new NET_GetLobbyInfo_C2S());
        // Button 1 refuses offline play: the mode stays online and Intro loads.
        Tap("OfflineMode", 1);

        Assert.Equal(PELDERIX.PlayModes.Online, GlobalData.PlayMode);
        Assert.Equal(new[] { "Intro" }, _scenes);
    }
}
