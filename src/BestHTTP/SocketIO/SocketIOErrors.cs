namespace BestHTTP.SocketIO
{
    /// <summary>
    /// Error codes that the server can send.
    /// </summary>
    public enum SocketIOErrors
    {
        /// <summary>
        /// UnknownTransport is 0 and Custom, the last member, is 6.
        /// </summary>
        UnknownTransport,
        UnknownSid,
        BadHandshakeMethod,
        BadRequest,
        Internal,
        User,
        Custom
    }
}
