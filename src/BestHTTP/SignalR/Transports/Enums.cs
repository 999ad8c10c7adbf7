namespace BestHTTP.SignalR.Transports
{
	/// <summary>
	/// Delegate for the on transport state change event.
	/// </summary>
	public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
