using System;
using System.Security.Cryptography;

using BestHTTP.Extensions;
using BestHTTP.WebSocket.Extensions;
using BestHTTP.WebSocket.Frames;
using BestHTTP.Logger;
using BestHTTP.Statistics;

#if NETFX_CORE
#endif

namespace BestHTTP.WebSocket
{
	/// <summary>
	/// Delegate for the OnBinary event.
	/// </summary>
	public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

	/// <summary>
	/// Delegate for the OnClosed event.
	/// </summary>
	public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);

	/// <summary>
	/// Delegate for the OnError event.
	/// </summary>
	public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

	/// <summary>
	/// Delegate for the OnErrorDesc event.
	/// </summary>
	public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);

	/// <summary>
	/// Delegate for events that are supplied by reading the stream on a separate thread.
	/// </summary>
	public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);

	/// <summary>
	/// Delegate for the OnMessage event.
	/// </summary>
	public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

	/// <summary>
	/// Delegate for the OnOpen event.
	/// </summary>
	public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}
