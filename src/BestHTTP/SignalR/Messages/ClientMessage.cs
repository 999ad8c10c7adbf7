using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.JsonEncoders;
using BestHTTP.Forms;
using BestHTTP.Extensions;

namespace BestHTTP.SignalR.Messages
{
}
