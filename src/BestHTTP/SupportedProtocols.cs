namespace BestHTTP
{
    /// <summary>
    /// Protocols that a connection can speak.
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// Unknown is 0, the value of an unset field.
        /// </summary>
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }
}
