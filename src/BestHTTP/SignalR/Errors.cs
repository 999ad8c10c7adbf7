namespace BestHTTP.SignalR
{
	/// <summary>
	/// Delegate type for state change callbacks.
	/// </summary>
	public delegate void OnClosedDelegate(Connection connection);

	/// <summary>
	/// Delegate type for Connected callbacks.
	/// </summary>
	public delegate void OnConnectedDelegate(Connection connection);

	/// <summary>
	/// Delegate used for Error callbacks.
	/// </summary>
	public delegate void OnErrorDelegate(Connection connection, string error);

	/// <summary>
	/// Common delegate type for state change callbacks.
	/// </summary>
	public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

	/// <summary>
	/// Delegate used for the ConnectionBase's events.
	/// </summary>
	/// <param name="connection"></param>
	/// <param name="data"></param>
	public delegate void OnNonHubMessageDelegate(Connection connection, object data);

	/// <summary>
	/// Delegate type for the OnBeforeSend callback.
	/// </summary>
	public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
}
