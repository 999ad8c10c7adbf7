using System;

namespace BestHTTP.SignalR.Authentication
{
	/// <summary>
	/// Delegate for the OnAuthenticationSucceded event.
	/// </summary>
	public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);

	/// <summary>
	/// Delegate for the AuthentiationFailed callback.
	/// </summary>
	public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);

	/// <summary>
	/// Defines the needed members of an Authentication provider.
	/// </summary>
	public interface IAuthenticationProvider
	{
		/// <summary>
		/// Raised when the authentication is succedeed.
		/// </summary>
		event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;

		/// <summary>
		/// Raised when the authentication is failed.
		/// </summary>
		event OnAuthenticationFailedDelegate OnAuthenticationFailed;

		/// <summary>
		/// Indicates that the authentication process must be started before negotiate.
		/// </summary>
		bool IsPreAuthRequired { get; }

		/// <summary>
		/// Called by the connection to start the authentication process
		/// </summary>
		void StartAuthentication();

		/// <summary>
		/// Called by the connection to give a chance to authenticate the request 
		/// </summary>
		void PrepareRequest(HTTPRequest request, RequestTypes type);
	}
}
