using System;

using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
	/// <summary>
	/// Delegate type for MethodCall callbacks. Used with the OnMethodWithCallback event.
	/// </summary>
	public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);

	/// <summary>
	/// Delegate type for failure callbacks.
	/// </summary>
	public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);

	/// <summary>
	/// Delegate type for progress callbacks.
	/// </summary>
	public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);

	/// <summary>
	/// Delegate type for method result callback.
	/// </summary>
	public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
}
