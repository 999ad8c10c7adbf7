using BestHTTP.SignalR.Hubs;

namespace BestHTTP.SignalR.Hubs
{
	/// <summary>
	/// Delegate type for method results.
	/// </summary>
	public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
}
