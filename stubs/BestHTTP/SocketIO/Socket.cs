// Stand-in for Best HTTP's Socket.IO Socket: one namespace, handed on to a SocketIOClient client.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;

namespace BestHTTP.SocketIO
{
    /// <summary>
    /// Handlers run on the engine's frame loop (UnityEngine.Host.Post), with the event's arguments
    /// decoded into MiniJSON shapes. Emits wait for the connection and keep their order.
    /// </summary>
    public class Socket
    {
        private static readonly string[] _typeNames = { "connect", "disconnect", "event", "ack", "error", "binaryevent", "binaryack" };

        private readonly SocketIOClient.SocketIO _client;
        private readonly Dictionary<string, List<SocketIOCallback>> _handlers = new Dictionary<string, List<SocketIOCallback>>();
        private Task _outgoing;
        private volatile bool _isOpen;
        private volatile bool _closed;

        internal Socket(SocketManager manager, string nsp, SocketIOClient.SocketIO client)
        {
            Manager = manager;
            Namespace = nsp;
            _client = client;
            _client.OnConnected += (sender, e) =>
            {
                _isOpen = true;
                Deliver(SocketIOEventTypes.Connect, _typeNames[0], string.Empty, new object[0]);
            };
            _client.OnDisconnected += (sender, reason) =>
            {
                _isOpen = false;
                if (!_closed)
                {
                    Deliver(SocketIOEventTypes.Disconnect, _typeNames[1], string.Empty, new object[] { reason });
                }
            };
            // Error handlers get a plain string here, while Best HTTP passes an Error object as
            // the first argument.
            _client.OnError += (sender, error) => Deliver(SocketIOEventTypes.Error, _typeNames[4], string.Empty, new object[] { error });
            _client.OnAny((name, context) =>
            {
                List<object> data = MiniJSON.Json.Deserialize(context.RawText) as List<object> ?? new List<object>();
                // The raw text starts with the event name; the rest are the arguments.
                object[] args = data.GetRange(1, Math.Max(0, data.Count - 1)).ToArray();
                Deliver(SocketIOEventTypes.Event, name, context.RawText, args);
                return Task.CompletedTask;
            });

            _outgoing = _client.ConnectAsync();
            _outgoing.ContinueWith(t => Deliver(SocketIOEventTypes.Error, _typeNames[4], string.Empty,
                new object[] { t.Exception.GetBaseException().Message }), TaskContinuationOptions.OnlyOnFaulted);
            manager.WatchTimeout(_outgoing);
        }

        public SocketManager Manager { get; private set; }

        public string Namespace { get; private set; }

        public bool IsOpen
        {
            get { return _isOpen && !_closed; }
        }

        public void On(SocketIOEventTypes type, SocketIOCallback callback)
        {
            On(_typeNames[(int)type], callback);
        }

        public void On(string eventName, SocketIOCallback callback)
        {
            List<SocketIOCallback> callbacks;
            if (!_handlers.TryGetValue(eventName, out callbacks))
            {
                callbacks = new List<SocketIOCallback>();
                _handlers[eventName] = callbacks;
            }
            callbacks.Add(callback);
        }

        /// <summary>
        /// Removes every handler of this socket.
        /// </summary>
        public void Off()
        {
            _handlers.Clear();
        }

        /// <summary>
        /// Returns nothing, while Best HTTP's Emit returns the Socket for chaining, so calls on
        /// this stub cannot be chained.
        /// </summary>
        public void Emit(string eventName, params object[] args)
        {
            object[] data = args ?? new object[0];
            _outgoing = _outgoing.ContinueWith(t => _client.EmitAsync(eventName, data)).Unwrap();
        }

        /// <summary>
        /// Leaves the namespace: the server is told, the disconnect handlers run on a later frame and
        /// the manager forgets the socket.
        /// </summary>
        public void Disconnect()
        {
            if (_closed)
            {
                return;
            }
            _closed = true;
            Manager.Remove(this);
            _outgoing = _outgoing.ContinueWith(t => _client.DisconnectAsync()).Unwrap().ContinueWith(t => _client.Dispose());
            Deliver(SocketIOEventTypes.Disconnect, _typeNames[1], string.Empty, new object[] { "io client disconnect" });
        }

        private void Deliver(SocketIOEventTypes type, string eventName, string payload, object[] args)
        {
            var packet = new Packet(type, Namespace, eventName, payload);
            UnityEngine.Host.Post(() =>
            {
                List<SocketIOCallback> callbacks;
                if (_handlers.TryGetValue(eventName, out callbacks))
                {
                    foreach (SocketIOCallback callback in callbacks.ToArray())
                    {
                        callback(this, packet, args);
                    }
                }
            });
        }
    }
}
