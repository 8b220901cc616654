/*
 * Encodes objects to JSON text and decodes a message into a dictionary with string keys.
 */
using System.Collections.Generic;

namespace BestHTTP.SignalR.JsonEncoders
{
	public interface IJsonEncoder
	{
		string Encode(object obj);

		IDictionary<string, object> DecodeMessage(string json);
	}
}
