// Stand-in for Best HTTP's Socket.IO SocketManager: hands on to the SocketIOClient package.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SocketIOClient.Common;

namespace BestHTTP.SocketIO
{
    /// <summary>
    /// The uri names the server and its Socket.IO path (e.g. http://127.0.0.1:PORT/socket.io/).
    /// Each namespace's socket connects at once over WebSocket (Engine.IO v4, Socket.IO v5).
    /// </summary>
    public class SocketManager
    {
        private readonly SocketOptions _options;
        private readonly Dictionary<string, Socket> _sockets = new Dictionary<string, Socket>();
        private volatile bool _timedOut;

        public SocketManager(Uri uri, SocketOptions options)
        {
            Uri = uri;
            _options = options ?? new SocketOptions();
            Socket = GetSocket("/");
        }

        public Uri Uri { get; private set; }

        /// <summary>
        /// The root namespace's socket.
        /// </summary>
        public Socket Socket { get; private set; }

        /// <summary>
        /// True once a socket has not connected within the options' Timeout.
        /// </summary>
        public bool TimedOut
        {
            get { return _timedOut; }
        }

        public Socket GetSocket(string nsp)
        {
            Socket socket;
            if (!_sockets.TryGetValue(nsp, out socket))
            {
                socket = new Socket(this, nsp, CreateClient(nsp));
                _sockets[nsp] = socket;
            }
            return socket;
        }

        /// <summary>
        /// Disconnects every socket; each one's disconnect handlers run on a later frame.
        /// </summary>
        public void Close()
        {
            foreach (Socket socket in new List<Socket>(_sockets.Values))
            {
                socket.Disconnect();
            }
        }

        internal void Remove(Socket socket)
        {
            Socket known;
            if (_sockets.TryGetValue(socket.Namespace, out known) && known == socket)
            {
                _sockets.Remove(socket.Namespace);
            }
        }

        internal void WatchTimeout(Task connecting)
        {
            Task.Delay(_options.Timeout).ContinueWith(t =>
            {
                if (connecting.Status != TaskStatus.RanToCompletion)
                {
                    _timedOut = true;
                }
            });
        }

        private SocketIOClient.SocketIO CreateClient(string nsp)
        {
            var options = new SocketIOClient.SocketIOOptions();
            options.Path = (Uri.AbsolutePath.Trim('/').Length == 0) ? "/socket.io" : "/" + Uri.AbsolutePath.Trim('/');
            options.Transport = TransportProtocol.WebSocket;
            options.EIO = EngineIO.V4;
            options.Reconnection = _options.Reconnection;
            options.ConnectionTimeout = _options.Timeout;
            // SocketIOClient takes the namespace from the uri's path.
            var server = new Uri(Uri, "/" + nsp.TrimStart('/'));
            return new SocketIOClient.SocketIO(server, options);
        }
    }
}
