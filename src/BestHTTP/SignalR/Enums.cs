namespace BestHTTP.SignalR
{
    /// <summary>
    /// Backed by byte; values follow declaration order, so Protocol_2_0 is 0 and Protocol_2_2 is 2.
    /// </summary>
    public enum ProtocolVersions : byte
    {
        /// <summary>
        /// connectionData, connectionToken — via the URL
        /// longPollDelay — via JSON response
        /// RC2
        /// </summary>
        Protocol_2_0,

        /// <summary>
        /// useful for communication with tools, environments where you cannot set headers 
        /// e.g.: Javascript EventSource in a browser. Binary data is Base64 encoded.
        /// 
        /// Note: Best.HTTP doesn't fully supports this protocol: Reconnecting not supported.
        /// </summary>
        Protocol_2_1,

        /// <summary>
        /// You can use the WebSocketCharset URI parameter in connect (and reconnect, start) request 
        /// to tell the server that WebSocket messages should be encoded in the specified charset.
        /// RC2
        /// </summary>
        Protocol_2_2
    }

	/// <summary>
	/// Request types used in the OnPrepareRequestDelegate callback
	/// </summary>
	public enum RequestTypes
	{
		/// <summary>
		/// Negotiate is 0 and Ping, the last member, is 7.
		/// </summary>
		Negotiate,

		Connect,

		Start,

		Poll,

		Send,

        Reconnect,

        Abort,

        Ping
    }

    /// <summary>
    /// Transport types.
    /// </summary>
    public enum TransportTypes
    {
        /// <summary>
        /// A separate type from the SocketIO TransportTypes enum; the namespace decides which one a
        /// name refers to.
        /// </summary>
        WebSocket,

        ServerSentEvents,

        LongPoll
    }
}
