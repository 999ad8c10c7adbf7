using System;

namespace commons.utils
{
	public static class UrlEncoder
	{
		/// <summary>
		/// Percent-encodes a value for a URL query string.
		/// </summary>
		public static string UrlEncode(string value)
		{
			return Uri.EscapeDataString(value);
		}
	}
}
