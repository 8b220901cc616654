/*
 * These tests drive FBWrapper against the Facebook SDK classes in the test host: login, loading
 * friends and the locale, feed sharing and app requests. They check the result codes handed to
 * callbacks and the lines the calls log. The constructor resets host and FB state, makes sure
 * GAME_SERVER_URL is set and collects log messages in _log. LogIn and Answer start a code at -1
 * and run frames until the callback sets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests : IDisposable
{
    private readonly List<string> _log = new List<string>();
    private readonly Application.LogCallback _onLog;

    public FacebookTests()
    {
        Host.Reset();
        FB.Reset();
        FB.ResetGraph();
        // The shared feed link is a page on the game server; no request goes there.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9/");
        }
        _onLog = (condition, stackTrace, type) => _log.Add(condition);
        Application.logMessageReceived += _onLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= _onLog;
    }

    private static void LogIn()
    {
        int code = -1;
        FBWrapper.Login(c => code = c);
        Assert.True(Host.RunUntil(() => code == 0));
    }

    private static int Answer(Action<GlobalSlot.PELDERIX.OnCompleted> call)
    {
        int code = -1;
        call(c => code = c);
        // A callback that never fires leaves -1, and the RunUntil assertion fails instead of the
        // test waiting forever.
        Assert.True(Host.RunUntil(() => code != -1));
        return code;
    }

    [Fact]
    public void LoadFriendsListsTheFriendsWithTheirPictures()
    {
        LogIn();
        List<UserData> friends = null;
        FBWrapper.LoadFriends(FBWrapper.ImageTypes.Normal, l => friends = l);
        Assert.True(Host.RunUntil(() => friends != null));

        Assert.Same(friends, FBWrapper.Friends);
        Assert.Equal(new[] { "100002:Alice", "100003:Bob" }, friends.Select(f => f.Id + ":" + f.Name));
        // The picture URL is built from the friend's id and the 100 by 100 size used for the
        // Normal image type.
        Assert.EndsWith("/100002/picture?width=100&height=100", friends[0].ProfileImageUrl);
    }

    [Fact]
    public void LoadUserLocaleReadsThePlayersLocale()
    {
        LogIn();
        FB.PlayerLocale = "ko_KR";
        Assert.Equal(0, Answer(FBWrapper.LoadUserLocale));
        Assert.Equal("ko_KR", FBWrapper.Locale);
    }

    [Fact]
    public void FeedShareSharesTheWinAndTracksIt()
    {
        LogIn();
        Assert.Equal(0, Answer(c => FBWrapper.FeedShare(FBWrapper.FeedTypes.BigWin, c)));
        // The share is found in the log by its prefix, the feed type's name and the product name;
        // a successful share also logs the Share_FB tracking event.
        Assert.Contains(_log, l => l.StartsWith("[FB] share ") && l.Contains("BigWin") && l.Contains(Configuration.PRODUCT_NAME));
        Assert.Contains("[Adjust] event Share_FB", _log);
    }

    [Fact]
    public void AppRequestSendsAGiftOfCoinsAndInvitesNobodyWithoutIds()
    {
        LogIn();
        Assert.Equal(0, Answer(c => FBWrapper.AppRequest(FBWrapper.AppRequestTypes.SendGift, new List<string> { "100002" }, c)));
        Assert.Contains(_log, l => l.StartsWith("[FB] app request to 100002: ") && l.Contains(GlobalData.GiftCoins.ToString()));

        int code = -1;
        // With an empty id list, the callback gets 1 at once, before any frame is run.
        FBWrapper.AppRequest(FBWrapper.AppRequestTypes.Invite, new List<string>(), c => code = c);
        Assert.Equal(1, code);
    }

    [Fact]
    public void CancelledDialogsGive10100AndErrorsTheirOwnCodes()
    {
        LogIn();
        // CancelNextDialog makes the next dialog report a cancel, which gives 10100 for shares and
        // requests alike; a cancelled share logs no tracking event.
        FB.CancelNextDialog = true;
        Assert.Equal(10100, Answer(c => FBWrapper.FeedShare(FBWrapper.FeedTypes.JackpotWin, c)));
        FB.CancelNextDialog = true;
        Assert.Equal(10100, Answer(c => FBWrapper.AppRequest(FBWrapper.AppRequestTypes.Invite, new List<string> { "200001" }, c)));
        Assert.DoesNotContain("[Adjust] event Share_FB", _log);

        // Once logged out, a share gives 11000 and an app request 11001.
        FBWrapper.Logout();
        Assert.Equal(11000, Answer(c => FBWrapper.FeedShare(FBWrapper.FeedTypes.BigWin, c)));
        Assert.Equal(11001, Answer(c => FBWrapper.AppRequest(FBWrapper.AppRequestTypes.SendGift, new List<string> { "100002" }, c)));
    }

    [Fact]
    public void GraphErrorLeavesAnEmptyFriendsListAndKeepsTheLocale()
    {
        // This test does not log in: the locale call still answers 0 but keeps the old locale, and
        // Friends stays null until the friends answer comes, then is empty.
        string locale = FBWrapper.Locale;
        FB.PlayerLocale = "fr_FR";
        Assert.Equal(0, Answer(FBWrapper.LoadUserLocale));
        Assert.Equal(locale, FBWrapper.Locale);

        bool answered = false;
        FBWrapper.LoadFriends(FBWrapper.ImageTypes.Normal, l => answered = true);
        Assert.Null(FBWrapper.Friends);
        Assert.True(Host.RunUntil(() => answered));
        Assert.Empty(FBWrapper.Friends);
    }
}
