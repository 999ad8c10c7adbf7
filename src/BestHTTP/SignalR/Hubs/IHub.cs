/*
 * Contract a hub offers its Connection: sending client messages, checking sent message ids,
 * closing, and receiving server method calls and messages.
 */
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }

        bool Call(ClientMessage msg);

        bool HasSentMessageId(ulong id);

        void Close();

        void OnMethod(MethodCallMessage msg);

        void OnMessage(IServerMessage msg);
    }
}
