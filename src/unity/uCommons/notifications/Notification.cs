using System.Collections;

namespace unity.uCommons.notifications
{
	/// <summary>
	/// A push notification as received: its id and message (both may be null, e.g. for a launch
	/// payload) and its data table.
	/// </summary>
	public class Notification
	{
		public readonly string Id;
		public readonly string Message;
		public readonly IDictionary Data;

		public Notification(string id, string message, IDictionary data)
		{
			Id = id;
			Message = message;
			Data = data;
		}
	}
}
