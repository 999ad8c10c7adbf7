/*
 * Both callbacks share one signature: the socket, the packet and any extra arguments.
 */
namespace BestHTTP.SocketIO.Events
{
	public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);

	public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}
