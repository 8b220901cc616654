/*
 * Frame writer contract: a frame type plus its bytes returned from Get.
 */
namespace BestHTTP.WebSocket.Frames
{
	public interface IWebSocketFrameWriter
	{
		WebSocketFrameTypes Type { get; }

		byte[] Get();
	}
}
