namespace BestHTTP.SignalR.Messages
{
	/// <summary>
	/// Common interface for server messages.
	/// </summary>
	public interface IServerMessage
	{
		/// <summary>
		/// Client message's type.
		/// </summary>
		MessageTypes Type
		{
			// Get-only, so callers read the type but cannot change it.
			get;
		}

		/// <summary>
		/// Parse the original data from the server.
		/// </summary>
		void Parse(object data);
	}
}
