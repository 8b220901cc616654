/*
 * Tests two socket manager wrappers. BestHttpSocketManagerWrapper connects to the in-process
 * server's socket.io endpoint, which echoes events back. JsSocketManagerWrapper talks to a page
 * through Host.ExternalCall and receives messages through a JSSocketReceiver object. The tests
 * cover namespace handling (a leading slash is added on lookup but required on removal), decoding
 * of JSON arguments, event delivery per namespace, close and timeout behaviour, and the static
 * factories that turn event payloads into argument objects. Each test builds its own manager and
 * closes it when done.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using GameServer;
using MiniJSON;
using UnityEngine;
using Welnetec.Sockets;
using Welnetec.Sockets.Adaptors;
using Xunit;

public class SocketTests : IDisposable
{
    private readonly GameServerHost _server;

    public SocketTests()
    {
        Host.Reset();
        _server = GameServerHost.Start();
    }

    public void Dispose()
    {
        _server.Stop();
    }

    private BestHttpSocketManagerWrapper Connect()
    {
        // Every manager targets the server's socket.io path with a five-second timeout.
        return new BestHttpSocketManagerWrapper(new Uri(_server.Url + "socket.io/"), false, TimeSpan.FromSeconds(5));
    }

    /// <summary>
    /// MiniJSON returns objects as dictionaries, so the input must be a JSON object.
    /// </summary>
    private static Dictionary<string, object> Parse(string json)
    {
        return (Dictionary<string, object>)Json.Deserialize(json);
    }

    [Fact]
    public void Emit_TheServersEchoReachesTheHandlerWithItsNamespaceAndDecodedArguments()
    {
        BestHttpSocketManagerWrapper manager = Connect();
        // Given without a leading slash; the received packet reports "/slots/lobby", so the
        // wrapper adds it.
        ISocketWrapper lobby = manager.GetSocket("slots/lobby");
        IPacketWrapper packet = null;
        object[] args = null;
        lobby.On("echo", (socket, p, a) => { packet = p; args = a; });

        lobby.Emit("echo", new object[] { Parse("{\"bet\":100,\"lines\":[1,2],\"name\":\"zeus\"}") });

        Assert.True(Host.RunUntil(() => packet != null));
        Assert.True(lobby.IsOpen);
        Assert.Equal("/slots/lobby", packet.Namespace);
        Assert.Equal("echo", packet.EventName);
        Assert.Equal(SocketPacketType.Event, packet.SocketPacketType);
        Assert.Equal(EnginePacketType.Message, packet.EnginePacketType);
        var data = Assert.IsType<Dictionary<string, object>>(Assert.Single(args));
        // MiniJSON decodes integers as long, so both the number and the list items are compared as
        // long values.
        Assert.Equal(100L, data["bet"]);
        Assert.Equal(new List<object> { 1L, 2L }, data["lines"]);
        Assert.Equal("zeus", data["name"]);
        manager.Close();
    }

    [Fact]
    public void PageSocket_ThePageCreatesAndRegistersAndItsMessageReachesTheHandler()
    {
        var calls = new List<object[]>();
        // Records every call to the page except DeleteSocket; the first recorded call is
        // CreateSocket.
        Host.ExternalCall += (name, callArgs) =>
        {
            if (name == "DeleteSocket")
            {
                return;
            }
            calls.Add(new object[] { name, callArgs });
            // EmitEvent passes the namespace, the event name and a JSON array of arguments; the
            // first array element becomes the echoed data.
            if (name == "EmitEvent")
            {
                // The page echoes the emitted event back through the receiver, as the server does.
                var message = new Dictionary<string, object>
                {
                    { "nsp", callArgs[0] }, { "eventName", callArgs[1] }, { "data", ((List<object>)Json.Deserialize((string)callArgs[2]))[0] }
                };
                // Posted instead of called directly, so the reply arrives on a later pass of the
                // host loop rather than inside the page call.
                Host.Post(() => GameObject.Find("JSSocketReceiver").GetComponent<JSSocketReceiver>().ReceiveMessage(Json.Serialize(message)));
            }
        };
        // No server runs at this address; the page handler answers everything, so no connection is
        // made.
        var manager = new JsSocketManagerWrapper(new Uri("http://127.0.0.1:9/socket.io/"), true, TimeSpan.FromSeconds(5));
        ISocketWrapper lobby = manager.GetSocket("/slots/lobby");
        IPacketWrapper packet = null;
        object[] args = null;
        // Registering a Connect handler passes "connect" to the page, which is why it is the
        // second recorded call.
        lobby.On(SocketPacketType.Connect, (socket, p, a) => { });
        lobby.On("spinResult", (socket, p, a) => { packet = p; args = a; });

        lobby.Emit("spinResult", new object[] { Parse("{\"er\":[3,7]}") });

        Assert.True(Host.RunUntil(() => packet != null));
        Assert.Equal("CreateSocket", calls[0][0]);
        // CreateSocket receives the base URL, the namespace and the device id, in that order.
        Assert.Equal(new object[] { "http://127.0.0.1:9/socket.io/", "/slots/lobby", WelnetecUtilities.DeviceId }, calls[0][1]);
        Assert.Equal(new object[] { "/slots/lobby", "connect" }, calls[1][1]);
        Assert.Equal(new object[] { "/slots/lobby", "spinResult" }, calls[2][1]);
        Assert.Equal("/slots/lobby", packet.Namespace);
        var data = Assert.IsType<Dictionary<string, object>>(Assert.Single(args));
        Assert.Equal(new List<object> { 3L, 7L }, data["er"]);
    }

    [Fact]
    public void PageSocket_CloseDisconnectsAndDeletesItAtOnceSoANewOneOutlivesTheOld()
    {
        var calls = new List<string>();
        Host.ExternalCall += (name, callArgs) =>
        {
            // Only calls naming this namespace are kept. The lock guards the list because the
            // finalizer run below may call in from another thread.
            if (Array.IndexOf(callArgs, "/slots/closing") >= 0)
            {
                lock (calls)
                {
                    calls.Add(name);
                }
            }
        };
        var manager = new JsSocketManagerWrapper(new Uri("http://127.0.0.1:9/socket.io/"), true, TimeSpan.FromSeconds(5));
        manager.GetSocket("/slots/closing");

        manager.Close();
        // Close disconnects and deletes the page socket at once, without waiting for collection.
        Assert.Equal(new[] { "CreateSocket", "Disconnect", "DeleteSocket" }, calls);

        manager.GetSocket("/slots/closing");
        // Forces the closed wrapper's finalization. No further DeleteSocket follows the new
        // CreateSocket, so the old wrapper cannot remove the new socket.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.Equal(new[] { "CreateSocket", "Disconnect", "DeleteSocket", "CreateSocket" }, calls);
    }

    [Fact]
    public void EventFactories_ReadTheServersPayloads()
    {
        // A payload with "err" yields no event, and one with "er" yields one.
        Assert.Null(SpinResultEventArgs.CreateEvent("spinResult", "", Parse("{\"err\":\"no coins\"}")));
        Assert.NotNull(SpinResultEventArgs.CreateEvent("spinResult", "", Parse("{\"er\":[1]}")));

        var user = "\"u\":{\"userId\":7,\"userName\":\"kim\",\"coin\":1500,\"profileImageUrl\":\"http://127.0.0.1/p.png\"}";
        var offer = (OfferProcessedResultEventArgs)OfferProcessedResultEventArgs.CreateEvent("offerProcessed", "", Parse("{" + user + "}"));
        Assert.Equal(7L, offer.PlayerObject.UserId);
        Assert.Equal("kim", offer.PlayerObject.UserName);
        Assert.Equal(1500L, offer.PlayerObject.Coin);
        // A payload without the "u" user object yields no event.
        Assert.Null(OfferProcessedResultEventArgs.CreateEvent("offerProcessed", "", Parse("{\"coin\":1}")));

        // The error text decides ErrorType: the no-transactions text gives NoneFound, any other
        // error text gives Unknown, and "ok" with awards gives None, with the c1 award read as 300
        // coins.
        var noneFound = (AdOfferResultEventArgs)AdOfferResultEventArgs.CreateEvent("adOffer", "Error: No uncredited transactions found", Parse("{}"));
        var unknown = (AdOfferResultEventArgs)AdOfferResultEventArgs.CreateEvent("adOffer", "Error: timeout", Parse("{}"));
        var paid = (AdOfferResultEventArgs)AdOfferResultEventArgs.CreateEvent("adOffer", "ok", Parse("{" + user + ",\"data\":{\"awards\":{\"c1\":300}}}"));
        Assert.Equal(AdOfferResultEventArgs.AdOfferResultErrorType.NoneFound, noneFound.ErrorType);
        Assert.Equal(AdOfferResultEventArgs.AdOfferResultErrorType.Unknown, unknown.ErrorType);
        Assert.Equal(AdOfferResultEventArgs.AdOfferResultErrorType.None, paid.ErrorType);
        Assert.Equal(300u, paid.Coins);
        Assert.Equal(1500L, paid.PlayerObject.Coin);

        var bonus = (CollectBonusResultEventArgs)CollectBonusResultEventArgs.CreateEvent("collectBonus", "", Parse("{\"type\":\"DailyLoginBonus\"," + user + "}"));
        var untyped = (CollectBonusResultEventArgs)CollectBonusResultEventArgs.CreateEvent("collectBonus", "", Parse("{}"));
        // "DailyLoginBonus" maps to BonusType.DailyBonus. A payload with no type gives Unknown and
        // no user object.
        Assert.Equal(BonusType.DailyBonus, bonus.CollectBonusType);
        Assert.Equal("kim", bonus.UserObject.UserName);
        Assert.Equal(BonusType.Unknown, untyped.CollectBonusType);
        Assert.Null(untyped.UserObject);
    }

    [Fact]
    public void RemoveSocket_NeedsTheLeadingSlashAndThenGivesANewWrapper()
    {
        BestHttpSocketManagerWrapper manager = Connect();
        ISocketWrapper lobby = manager.GetSocket("slots/lobby");

        // Removal without the leading slash matches nothing, so the same wrapper comes back.
        manager.RemoveSocket("slots/lobby");
        Assert.Same(lobby, manager.GetSocket("/slots/lobby"));

        // With the slash the wrapper is removed; the next lookup builds a new wrapper over the
        // same underlying socket.
        manager.RemoveSocket("/slots/lobby");
        ISocketWrapper again = manager.GetSocket("slots/lobby");
        Assert.NotSame(lobby, again);
        Assert.Same(lobby.Socket, again.Socket);
        manager.Close();
    }

    [Fact]
    public void Echo_ReachesOnlyTheSocketOfItsNamespace()
    {
        BestHttpSocketManagerWrapper manager = Connect();
        // Its path is "/slots/lobby/standard", as the expected echo text below shows.
        ISocketWrapper lobby = manager.GetSocket(new LobbyNamespace().Path);
        ISocketWrapper machine = manager.GetSocket("slots/machines/zeus");
        var seen = new List<string>();
        lobby.On("echo", (socket, p, a) => seen.Add(socket.Namespace + " " + a[0]));
        machine.On("echo", (socket, p, a) => seen.Add(socket.Namespace + " " + a[0]));

        // Each echo waits for its reply before the next is sent, so the order in seen is fixed.
        // Each reply reaches only the namespace that sent it.
        machine.Emit("echo", new object[] { "spin" });
        Assert.True(Host.RunUntil(() => seen.Count > 0));
        lobby.Emit("echo", new object[] { "enter" });
        Assert.True(Host.RunUntil(() => seen.Count > 1));

        Assert.Equal(new List<string> { "/slots/machines/zeus spin", "/slots/lobby/standard enter" }, seen);
        manager.Close();
    }

    [Fact]
    public void Close_DisconnectsEverySocketAndGivesANewRootWrapper()
    {
        BestHttpSocketManagerWrapper manager = Connect();
        ISocketWrapper root = manager.RootSocket;
        ISocketWrapper lobby = manager.GetSocket("slots/lobby");
        var disconnected = new List<string>();
        // The root socket reports namespace "/" in its disconnect packet.
        root.On(SocketPacketType.Disconnect, (socket, p, a) => disconnected.Add(p.Namespace));
        lobby.On(SocketPacketType.Disconnect, (socket, p, a) => disconnected.Add(p.Namespace));
        Assert.True(Host.RunUntil(() => root.IsOpen && lobby.IsOpen));

        manager.Close();

        // IsOpen drops as soon as Close returns, while the two Disconnect events arrive on later
        // frames.
        Assert.False(root.IsOpen);
        Assert.False(lobby.IsOpen);
        Assert.True(Host.RunUntil(() => disconnected.Count == 2));
        Assert.Contains("/", disconnected);
        Assert.Contains("/slots/lobby", disconnected);
        // After Close, the manager hands out a new root wrapper.
        Assert.NotSame(root, manager.RootSocket);
    }

    [Fact]
    public void TimedOut_WhenNoServerAnswersWithinTheTimeout()
    {
        // Binds port 0 to get a free port, then stops listening, so nothing answers on it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var manager = new BestHttpSocketManagerWrapper(new Uri("http://127.0.0.1:" + port + "/socket.io/"), true, TimeSpan.FromSeconds(0.5));
        string error = null;
        manager.RootSocket.On(SocketPacketType.Error, (socket, p, a) => error = a[0] as string);

        // With a 0.5 s timeout, the manager must both set TimedOut and raise an Error event
        // carrying a string message.
        Assert.True(Host.RunUntil(() => manager.TimedOut && error != null));
        Assert.False(manager.RootSocket.IsOpen);
        manager.Close();
    }
}
