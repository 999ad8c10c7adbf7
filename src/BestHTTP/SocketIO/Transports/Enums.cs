namespace BestHTTP.SocketIO.Transports
{
    /// <summary>
    /// States of a transport.
    /// </summary>
    public enum TransportStates
    {
        /// <summary>
        /// Connecting is 0, so an unset field reads as Connecting.
        /// </summary>
        Connecting,
        Opening,
        Open,
        Closed,
        Paused
    }

    /// <summary>
    /// Transport types.
    /// </summary>
    public enum TransportTypes
    {
        Polling,
        WebSocket
    }
}
