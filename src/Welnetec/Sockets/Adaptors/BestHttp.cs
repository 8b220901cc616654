/*
 * Adapts BestHTTP's Socket.IO SocketManager and Socket to the project's socket interfaces. The
 * manager wrapper creates the SocketManager with reconnect and timeout options and hands out one
 * wrapper per namespace. These wrappers are cached in a dictionary and rebuilt when a cached one
 * has lost its socket. Socket wrappers wrap each incoming packet in a BestHttpPacketWrapper before
 * passing it to the caller's callback. Close shuts the manager and drops every cached wrapper.
 */
using System;
using System.Collections.Generic;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;

namespace Welnetec.Sockets.Adaptors
{
    /// <summary>
    /// Interface to the BestHTTP package SocketManager
    /// </summary>
    public class BestHttpSocketManagerWrapper : ISocketManagerWrapper
    {
        private SocketManager _socketManager = null;
        private BestHttpSocketWrapper _wrappedSocket = null;
        private Dictionary<string, BestHttpSocketWrapper> _sockets = new Dictionary<string, BestHttpSocketWrapper>();

        public BestHttpSocketManagerWrapper(Uri uri, bool reconnectAutomatically, TimeSpan timeOut)
        {
            SocketOptions options = new SocketOptions();
            options.Reconnection = reconnectAutomatically;
            options.Timeout = timeOut;
            _socketManager = new SocketManager(uri, options);
        }

        public bool TimedOut
        {
            get { return _socketManager.TimedOut; }
        }

        public ISocketWrapper RootSocket
        {
            get
            {
                // Compared by reference, so a new root socket object from the manager gets a fresh
                // wrapper, while the same one reuses the existing wrapper.
                if (_wrappedSocket == null || _wrappedSocket.Socket != _socketManager.Socket)
                {
                    _wrappedSocket = new BestHttpSocketWrapper(_socketManager.Socket);
                }
                return _wrappedSocket;
            }
        }

        public ISocketWrapper GetSocket(string nsp)
        {
            BestHttpSocketWrapper socket = null;
            // Names are given a leading slash, so "slots/lobby/standard" and
            // "/slots/lobby/standard" share one cache entry and one socket.
            if (nsp[0] != '/')
            {
                nsp = "/" + nsp;
            }
            if (!_sockets.TryGetValue(nsp, out socket) || socket.Socket == null)
            {
                socket = new BestHttpSocketWrapper(_socketManager.GetSocket(nsp));
                _sockets[nsp] = socket;
            }
            return socket;
        }

        public void Close()
        {
            _socketManager.Close();
            _sockets.Clear();
            _wrappedSocket = null;
        }

        /// <summary>
        /// Matches the key exactly as given, and stored keys always start with a slash, so callers
        /// must pass that form; the BestHTTP socket itself is not closed here.
        /// </summary>
        public void RemoveSocket(string namespaceEndpointName)
        {
            if (_sockets.ContainsKey(namespaceEndpointName))
            {
                _sockets.Remove(namespaceEndpointName);
            }
        }
    }

    /// <summary>
    /// Interface to the BestHTTP package Socket
    /// </summary>
    public class BestHttpSocketWrapper : ISocketWrapper
    {
        private Socket _socket = null;

        public BestHttpSocketWrapper(Socket socket)
        {
            _socket = socket;
        }

        public string Namespace
        {
            get { return (_socket != null) ? _socket.Namespace : string.Empty; }
        }

        public bool IsOpen
        {
            get { return _socket != null && _socket.IsOpen; }
        }

        public Object Socket
        {
            get { return _socket; }
        }

        public void On(SocketPacketType type, SocketCallback callback)
        {
            // Callbacks for any other socket are dropped, and the caller receives this wrapper
            // rather than the raw BestHTTP socket.
            SocketIOCallback wrappedSocketCallback = (Socket socket, Packet packet, object[] args) =>
                {
                    if (socket != _socket)
                    {
                        return;
                    }
                    IPacketWrapper wrappedPacket = new BestHttpPacketWrapper(packet);
                    callback(this, wrappedPacket, args);
                };

            // The cast maps by numeric value, so SocketPacketType's members must keep the same
            // numbers as BestHTTP's SocketIOEventTypes.
            _socket.On((SocketIOEventTypes)type, wrappedSocketCallback);
        }

        public void On(string eventName, SocketCallback callback)
        {
            SocketIOCallback wrappedSocketCallback = (Socket socket, Packet packet, object[] args) =>
            {
                if (socket != _socket)
                {
                    return;
                }
                IPacketWrapper wrappedPacket = new BestHttpPacketWrapper(packet);
                callback(this, wrappedPacket, args);
            };

            _socket.On(eventName, wrappedSocketCallback);
        }

        public void Off()
        {
            _socket.Off();
        }

        public void Emit(string emitEvent, object[] args = null)
        {
            _socket.Emit(emitEvent, args);
        }

        public void Disconnect()
        {
            _socket.Disconnect();
        }
    }
}
