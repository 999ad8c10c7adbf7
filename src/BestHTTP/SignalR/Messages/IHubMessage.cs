namespace BestHTTP.SignalR.Messages
{
	/// <summary>
	/// ServerMessage family type that has an InvocationId and originated from the client's calls: Result, Failure, Progress
	/// </summary>
	public interface IHubMessage
	{
		/// <summary>
		/// Unsigned 64-bit, the same type IHub.HasSentMessageId takes.
		/// </summary>
		ulong InvocationId
		{
			get;
		}
	}
}
