/*
 * Lifecycle states of a SignalR connection; Initial is the zero default before any step.
 */
namespace BestHTTP.SignalR
{
	/// <summary>
	/// Connection's states.
	/// </summary>
	public enum ConnectionStates
	{
        Initial,

        Authenticating,

        Negotiating,

		Connecting,

		Connected,

		Reconnecting,

        Closed
	}
}
