using BestHTTP.SignalR.Hubs;
using BestHTTP.Extensions;
using BestHTTP.SignalR.Transports;
using BestHTTP.SignalR.JsonEncoders;

namespace BestHTTP.SignalR.Messages
{
}
