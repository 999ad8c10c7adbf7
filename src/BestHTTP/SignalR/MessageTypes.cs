namespace BestHTTP.SignalR
{
	/// <summary>
	/// Message types send from the server.
	/// </summary>
    public enum MessageTypes
    {
        /// <summary>
        /// KeepAlive is 0, the default of an unset field.
        /// </summary>
        KeepAlive,

        Data,
        Multiple,

        Result,
        Failure,
        MethodCall,
        Progress
    }
}
