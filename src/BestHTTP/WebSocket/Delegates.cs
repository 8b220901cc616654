/*
 * Callback signatures a WebSocket raises on open, text or binary messages, incomplete frames,
 * close and errors.
 */
using System;
using BestHTTP.WebSocket.Frames;

namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

	/// <summary>
	/// Receives the close code as an unsigned 16-bit number, together with a message.
	/// </summary>
	public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);

	/// <summary>
	/// Errors arrive either as an Exception here or as a text reason in the next delegate.
	/// </summary>
	public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

	public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);

	public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);

	public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

	public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}
