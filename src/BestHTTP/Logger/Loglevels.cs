namespace BestHTTP.Logger
{
	/// <summary>
	/// Events in incrementally order.
	/// </summary>
	public enum Loglevels : byte
	{
		/// <summary>
		/// Values rise with severity; None, at 5, sits above every level.
		/// </summary>
		All = 0,
		Information,
		Warning,
		Error,
		Exception,
		None
	}
}
