using BestHTTP.SocketIO;

namespace Welnetec.Sockets.Adaptors
{
    /// <summary>
    /// Interface to the BestHTTP package Packet structure
    /// </summary>
    public class BestHttpPacketWrapper : IPacketWrapper
    {
        /// <summary>
        /// Null packets give -1 as the enum values and empty strings for the text members.
        /// </summary>
        private Packet _packet = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="packet"></param>
        internal BestHttpPacketWrapper(Packet packet)
        {
            _packet = packet;
        }

        /// <summary>
        /// Represents the Engine Packet Type
        /// </summary>
        /// <see cref="IPacketWrapper" />
        ///<seealso cref="Welnetec.Sockets"/>
        public EnginePacketType EnginePacketType
        {
            get
            {
                // The cast relies on EnginePacketType using the same numbers as BestHTTP's
                // TransportEvent.
                return (_packet == null) ? EnginePacketType.Unknown : (EnginePacketType)_packet.TransportEvent;
            }
        }

        /// <summary>
        /// Represents the Socket Packet Type
        /// </summary>
        /// <see cref="IPacketWrapper" />
        ///<seealso cref="Welnetec.Sockets"/>
        public SocketPacketType SocketPacketType
        {
            get
            {
                // The cast relies on SocketPacketType using the same numbers as BestHTTP's
                // SocketIOEvent.
                return (_packet == null) ? SocketPacketType.Unknown : (SocketPacketType)_packet.SocketIOEvent;
            }
        }

        /// <summary>
        /// Represents the Namespace
        /// </summary>
        /// <see cref="IPacketWrapper" />
        ///<seealso cref="Welnetec.Sockets"/>
        public string Namespace
        {
            get
            {
                return (_packet == null) ? string.Empty : _packet.Namespace;
            }
        }

        /// <summary>
        /// Represents the socket payload from the server
        /// </summary>
        /// <see cref="IPacketWrapper" />
        ///<seealso cref="Welnetec.Sockets"/>
        public string Payload
        {
            get
            {
                return (_packet == null) ? string.Empty : _packet.Payload;
            }
        }

        /// <summary>
        /// represents the event name
        /// </summary>
        /// <see cref="IPacketWrapper" />
        ///<seealso cref="Welnetec.Sockets"/>
        public string EventName
        {
            get
            {
                return (_packet == null) ? string.Empty : _packet.EventName;
            }
        }

        /// <summary>
        /// ToString Method override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return (_packet == null) ? string.Empty : _packet.ToString();
        }
    }
}
