/*
 * Wraps a message that arrives as a decoded dictionary rather than as a BestHTTP packet. It keeps
 * both the dictionary and a JSON re-serialization of it as Payload, which is also what ToString
 * returns. The engine and socket packet types are never assigned here, so they keep their default
 * values.
 */
using Welnetec.Sockets;
using System.Collections.Generic;

public class JSPacketWrapper : IPacketWrapper
{
    public JSPacketWrapper( string nsp, string eventName, Dictionary<string,object> payload)
    {
        Namespace = nsp;
        EventName = eventName;
        DecodedPayload = payload;
        // Payload is rebuilt from the dictionary, so HandleJSSocketEvent can deserialize it again
        // to reach its "data" key.
        Payload = MiniJSON.Json.Serialize(payload);
    }

    public Dictionary<string,object> DecodedPayload
    {
        get;
        protected set;
    }

    public EnginePacketType EnginePacketType
    {
        get;
        protected set;
    }

    public SocketPacketType SocketPacketType
    {
        get;
        protected set;
    }
    public string Namespace
    {
        get;
        private set;
    }

    public string Payload
    {
        get;
        private set;
    }

    public string EventName
    {
        get;
        private set;
    }
    public override string ToString()
    {
        return Payload;
    }
}
