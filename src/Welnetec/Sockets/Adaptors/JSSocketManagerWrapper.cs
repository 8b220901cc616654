/*
 * Runs sockets through JavaScript on the hosting web page: each wrapper asks the page via
 * Application.ExternalCall to create, register, emit to, disconnect or delete the socket for its
 * namespace. Incoming messages come back as strings to a JSSocketReceiver component on a named
 * GameObject. The receiver parses each one and routes it to the wrapper for its namespace. That
 * wrapper then calls the one callback registered for the event name. The manager caches one
 * wrapper per namespace.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Welnetec.Sockets.Adaptors
{
    public class JsSocketManagerWrapper : ISocketManagerWrapper
    {
        private const string JSSOCKET_RECEIVER_GAMEOBJECT = "JSSocketReceiver";


        private JSSocketWrapper _wrappedSocket = null;
        private Uri _uri;
        private JSSocketReceiver _receiver;
        private Dictionary<string, JSSocketWrapper> _sockets = new Dictionary<string, JSSocketWrapper>();

        public JsSocketManagerWrapper(Uri uri, bool reconnectAutomatically, TimeSpan timeOut)
        {
            _uri = uri;

            UnityEngine.GameObject receiverGameObject = UnityEngine.GameObject.Find(JSSOCKET_RECEIVER_GAMEOBJECT);
            if ( receiverGameObject == null)
            {
                receiverGameObject = new UnityEngine.GameObject(JSSOCKET_RECEIVER_GAMEOBJECT);
            }
            _receiver = receiverGameObject.GetComponent<JSSocketReceiver>() ?? receiverGameObject.AddComponent<JSSocketReceiver>();
            // The receiver object and component are reused when they already exist, so a later
            // manager takes over every incoming message from an earlier one.
            _receiver.SocketManager = this;
        }

        public bool TimedOut
        {
            // Always false; no timeout is tracked on this path.
            get { return false; }
        }

        public ISocketWrapper RootSocket
        {
            get
            {
                // The root socket is the "/" entry; reading it creates that page socket on first
                // access. Unlike the BestHTTP manager, no leading slash is added to names here, so
                // "lobby" and "/lobby" are separate entries and separate page sockets.
                if (_wrappedSocket == null || _wrappedSocket != (GetSocket("/") as JSSocketWrapper))
                {
                    _wrappedSocket = GetSocket("/") as JSSocketWrapper;
                }
                return _wrappedSocket;
            }
        }

        public ISocketWrapper GetSocket(string nsp)
        {
            JSSocketWrapper socket = null;
            if (!_sockets.TryGetValue(nsp, out socket))
            {
                // Creating the wrapper asks the page to create its socket right away.
                socket = new JSSocketWrapper(_uri, nsp);
                _sockets[nsp] = socket;
            }
            return socket;
        }

        public void Close()
        {
            // Page sockets are disconnected and deleted now, not by a finalizer that could run after
            // a new socket of the same namespace was made.
            foreach (JSSocketWrapper socket in _sockets.Values)
            {
                socket.Disconnect();
                socket.Delete();
            }
            _sockets.Clear();
            _wrappedSocket = null;
        }

        public void RemoveSocket(string namespaceEndpointName)
        {
            if (_sockets.ContainsKey(namespaceEndpointName))
            {
                _sockets[namespaceEndpointName].Delete();
                _sockets.Remove(namespaceEndpointName);
            }
        }
    }

    public class JSSocketReceiver : UnityEngine.MonoBehaviour
    {
        public JsSocketManagerWrapper SocketManager;


        /// <summary>
        /// Expects a JSON object with "nsp" and "eventName" keys, and the whole object becomes the
        /// packet payload. A namespace with no wrapper yet gets one through GetSocket, which also
        /// creates its page socket; such a new wrapper has no registered events, so nothing is
        /// dispatched.
        /// </summary>
        public void ReceiveMessage(string message)
        {
            UnityEngine.Debug.Log("In Unity " + message);
            Dictionary<string, object> payload = Json.Deserialize(message) as Dictionary<string, object>;
            JSPacketWrapper packet = new JSPacketWrapper(payload["nsp"] as string, payload["eventName"] as string, payload);

            JSSocketWrapper socket = SocketManager.GetSocket(packet.Namespace) as JSSocketWrapper;
            if (socket != null)
            {
                socket.HandleJSSocketEvent(packet);
            }
        }
    }

    public class JSSocketWrapper : ISocketWrapper
    {
        /// <summary>
        /// One callback per event name; a second On for the same name is ignored, keeping the first
        /// callback and skipping registration with the page.
        /// </summary>
        protected Dictionary<string, SocketCallback> _registeredEvents = new Dictionary<string, SocketCallback>();

        internal JSSocketWrapper(Uri url, string socketNamespace)
        {
            Namespace = socketNamespace;
            UnityEngine.Application.ExternalCall("CreateSocket", url.ToString(), Namespace, WelnetecUtilities.DeviceId);
        }

        /// <summary>
        /// Runs on the finalizer thread at an unknown time after the wrapper is dropped, unless the
        /// manager deleted its page socket already.
        /// </summary>
        ~JSSocketWrapper()
        {
            UnityEngine.Application.ExternalCall("DeleteSocket", Namespace );
        }

        /// <summary>
        /// Deletes the page socket now; the finalizer then no longer runs, so it cannot delete a
        /// newer socket of the same namespace.
        /// </summary>
        internal void Delete()
        {
            UnityEngine.Application.ExternalCall("DeleteSocket", Namespace);
            GC.SuppressFinalize(this);
        }

        public string Namespace
        {
            get;
            protected set;
        }

        public bool IsOpen
        {
            // Always true; the page socket's state is not queried.
            get { return true; }
        }

        public Object Socket
        {
            get { return this; }
        }

        public void On(SocketPacketType type, SocketCallback namespaceEventCallback)
        {
            On(type.ToStringValue(), namespaceEventCallback);
        }

        public void On(string eventName, SocketCallback namespaceEventCallback)
        {
            if (!_registeredEvents.ContainsKey(eventName))
            {
                UnityEngine.Application.ExternalCall("RegisterEvent", Namespace, eventName);
                _registeredEvents.Add(eventName, namespaceEventCallback);
            }
        }

        /// <summary>
        /// Clears the registrations as well, so a later On for the same name registers with the
        /// page again.
        /// </summary>
        public void Off()
        {
            UnityEngine.Application.ExternalCall("Off", Namespace );
            _registeredEvents.Clear();
        }

        public void Emit(string emitEvent, object[] args = null)
        {
            UnityEngine.Application.ExternalCall("EmitEvent", Namespace, emitEvent, Json.Serialize(args));
        }

        public void Disconnect()
        {
            UnityEngine.Application.ExternalCall("Disconnect", Namespace);
        }

        /// <summary>
        /// Unregistered event names are dropped. Only the payload's "data" value is passed on, as
        /// the single argument; when there is no "data" key, args is null.
        /// </summary>
        public void HandleJSSocketEvent( JSPacketWrapper packet )
        {
            if( _registeredEvents.ContainsKey(packet.EventName))
            {
                Dictionary<string, object> payload = Json.Deserialize(packet.Payload) as Dictionary<string, object>;
                object[] args = null;
                if ( payload.ContainsKey("data"))
                {
                    args = new object[] { payload["data"]};
                }

                _registeredEvents[packet.EventName](this, packet, args);
            }
        }


    }
}
