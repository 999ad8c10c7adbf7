// Stand-in for the BestHTTP types that its fragments in src/ name (connections, SignalR, Socket.IO, server-sent events, WebSocket); the game uses none of them, so they are plain declarations.
namespace BestHTTP
{
	public abstract class ConnectionBase { }
}

namespace BestHTTP.SignalR
{
	public class Connection { }
}

namespace BestHTTP.SignalR.Hubs
{
	public class Hub { }
}

namespace BestHTTP.SignalR.Messages
{
	public class ClientMessage { }

	public class MethodCallMessage { }

	public class ResultMessage { }

	public class FailureMessage { }

	public class ProgressMessage { }
}

namespace BestHTTP.SignalR.Transports
{
	public abstract class TransportBase { }

	public enum TransportStates { }
}

namespace BestHTTP.SocketIO
{
	public class Socket { }

	public class Packet { }
}

namespace BestHTTP.ServerSentEvents
{
	public class EventSource { }

	public class Message { }
}

namespace BestHTTP.WebSocket
{
	public class WebSocket { }

	public class WebSocketResponse { }
}

namespace BestHTTP.WebSocket.Frames
{
	public class WebSocketFrame { }

	public class WebSocketFrameReader { }
}
