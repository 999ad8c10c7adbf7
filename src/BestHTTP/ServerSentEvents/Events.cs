using BestHTTP.ServerSentEvents;

namespace BestHTTP.ServerSentEvents
{
	/// <summary>
	/// Delegate for connecting, retrying, closed event dispatches.
	/// </summary>
	public delegate void OnGeneralEventDelegate(EventSource eventSource);

	/// <summary>
	/// Delegate for error event dispatch.
	/// </summary>
	public delegate void OnErrorDelegate(EventSource eventSource, string error);

	/// <summary>
	/// Delegate for the OnMessage event dispatch.
	/// </summary>
	public delegate void OnMessageDelegate(EventSource eventSource, Message message);

	/// <summary>
	/// Delegate for a custom event dispatch.
	/// </summary>
	public delegate void OnEventDelegate(EventSource eventSource, Message message);

    /// <summary>
    /// Returns bool, unlike the other delegates here, so the handler hands an answer back to the
    /// caller.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);

    /// <summary>
    /// Receives both the old and the new state, so handlers see the transition, not only the
    /// outcome.
    /// </summary>
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
