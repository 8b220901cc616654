// Stand-in for Best HTTP's Socket.IO: a received packet as its handlers see it.
namespace BestHTTP.SocketIO
{
    public class Packet
    {
        internal Packet(SocketIOEventTypes socketIOEvent, string nsp, string eventName, string payload)
        {
            TransportEvent = TransportEventTypes.Message;
            SocketIOEvent = socketIOEvent;
            Namespace = nsp;
            EventName = eventName;
            Payload = payload;
        }

        public TransportEventTypes TransportEvent { get; private set; }

        public SocketIOEventTypes SocketIOEvent { get; private set; }

        public string Namespace { get; private set; }

        /// <summary>
        /// The packet's JSON data as it came, e.g. ["echo",{"a":1}].
        /// </summary>
        public string Payload { get; private set; }

        public string EventName { get; private set; }

        /// <summary>
        /// The packet as Socket.IO writes it, e.g. 42/slots/lobby,["echo",{"a":1}].
        /// </summary>
        public override string ToString()
        {
            string nsp = (Namespace == "/") ? string.Empty : Namespace + ",";
            return string.Format("{0}{1}{2}{3}", (int)TransportEvent, (int)SocketIOEvent, nsp, Payload);
        }
    }
}
