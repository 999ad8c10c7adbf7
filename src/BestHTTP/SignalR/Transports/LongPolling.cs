namespace BestHTTP.SignalR.Transports
{
}
