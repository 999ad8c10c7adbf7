namespace BestHTTP.ServerSentEvents
{
	/// <summary>
	/// States of the EventSource.
	/// </summary>
	public enum States
	{
		/// <summary>
		/// Initial is 0, the value of an unset field.
		/// </summary>
		Initial,
		Connecting,
		Open,
		Retrying,
		Closing,
		Closed
	}
}
