// Stand-in for the game's Socket.IO server (plain): Engine.IO v4 / Socket.IO v5 over WebSocket, events echoed back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public partial class GameServerHost
    {
        private const int PingInterval = 25000;
        private const int PingTimeout = 20000;

        partial void AcceptSocketIo(WebSocket socket, string query)
        {
            Task.Run(() => new SocketIoSession(socket).Run());
        }

        /// <summary>
        /// One client's connection: the open packet, namespace connects, server pings and echoes.
        /// </summary>
        private class SocketIoSession
        {
            private readonly WebSocket _socket;
            private readonly SemaphoreSlim _sending = new SemaphoreSlim(1, 1);
            private readonly HashSet<string> _namespaces = new HashSet<string>();
            private DateTime _lastPong = DateTime.UtcNow;

            public SocketIoSession(WebSocket socket)
            {
                _socket = socket;
            }

            public async Task Run()
            {
                var open = new Dictionary<string, object>
                {
                    { "sid", Guid.NewGuid().ToString("N") }, { "upgrades", new string[0] },
                    { "pingInterval", PingInterval }, { "pingTimeout", PingTimeout }, { "maxPayload", 1000000 }
                };
                await Send("0" + Encode(open));
                using (var stop = new CancellationTokenSource())
                {
                    Task pinging = Ping(stop.Token);
                    string text;
                    while ((text = await Receive()) != null)
                    {
                        await Handle(text);
                    }
                    stop.Cancel();
                }
                if (_socket.State == WebSocketState.Open || _socket.State == WebSocketState.CloseReceived)
                {
                    await _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                }
            }

            private async Task Handle(string text)
            {
                switch (text[0])
                {
                    case '1':
                        await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        break;
                    case '2':
                        await Send("3" + text.Substring(1));
                        break;
                    case '3':
                        _lastPong = DateTime.UtcNow;
                        break;
                    case '4':
                        if (text.Length > 1)
                        {
                            await HandleSocketIo(text[1], text.Substring(2));
                        }
                        break;
                }
            }

            // A Socket.IO packet: type, then "/nsp," unless root, then an ack id, then JSON data.
            private async Task HandleSocketIo(char type, string rest)
            {
                string nsp = "/";
                if (rest.StartsWith("/"))
                {
                    int comma = rest.IndexOf(',');
                    nsp = (comma < 0) ? rest : rest.Substring(0, comma);
                    rest = (comma < 0) ? string.Empty : rest.Substring(comma + 1);
                }
                string prefix = (nsp == "/") ? string.Empty : nsp + ",";
                int dataStart = 0;
                while (dataStart < rest.Length && char.IsDigit(rest[dataStart]))
                {
                    dataStart++;
                }
                string ackId = rest.Substring(0, dataStart);

                if (type == '0')
                {
                    // Every namespace is accepted here, whereas a Socket.IO server answers a
                    // connect to a namespace it does not serve with a connect error packet (type
                    // 4).
                    _namespaces.Add(nsp);
                    await Send("40" + prefix + Encode(new Dictionary<string, object> { { "sid", Guid.NewGuid().ToString("N") } }));
                }
                else if (type == '1')
                {
                    _namespaces.Remove(nsp);
                }
                else if (type == '2' && _namespaces.Contains(nsp))
                {
                    // The event goes straight back to the client that sent it and no handler runs,
                    // whereas a Socket.IO server passes it to the handlers registered for that
                    // event name.
                    await Send("42" + prefix + rest.Substring(dataStart));
                    if (ackId.Length > 0)
                    {
                        // The acknowledgement always carries an empty argument list here, not the
                        // values a server-side handler would return.
                        await Send("43" + prefix + ackId + "[]");
                    }
                }
            }

            // Engine.IO v4: the server pings; a client that does not answer in time is closed.
            private async Task Ping(CancellationToken stop)
            {
                try
                {
                    while (true)
                    {
                        await Task.Delay(PingInterval, stop);
                        DateTime sent = DateTime.UtcNow;
                        await Send("2");
                        await Task.Delay(PingTimeout, stop);
                        if (_lastPong < sent)
                        {
                            await _socket.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, "ping timeout", CancellationToken.None);
                            return;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
            }

            private async Task<string> Receive()
            {
                var buffer = new byte[8192];
                var message = new MemoryStream();
                try
                {
                    while (true)
                    {
                        WebSocketReceiveResult result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            return null;
                        }
                        message.Write(buffer, 0, result.Count);
                        if (result.EndOfMessage)
                        {
                            // Binary frames become the noop packet "6", so binary attachments are
                            // dropped here, whereas a Socket.IO server reassembles them into the
                            // event.
                            return (result.MessageType == WebSocketMessageType.Text && message.Length > 0)
                                ? Encoding.UTF8.GetString(message.ToArray()) : "6";
                        }
                    }
                }
                catch (WebSocketException)
                {
                    return null;
                }
            }

            private async Task Send(string text)
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                await _sending.WaitAsync();
                try
                {
                    if (_socket.State == WebSocketState.Open)
                    {
                        await _socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None);
                    }
                }
                catch (WebSocketException)
                {
                }
                finally
                {
                    _sending.Release();
                }
            }
        }
    }
}
