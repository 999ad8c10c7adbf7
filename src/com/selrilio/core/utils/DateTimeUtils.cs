/*
 * Converts between DateTime values and Unix timestamps, counted in seconds or milliseconds from
 * the Unix epoch in UTC.
 */
using System;
using UnityEngine;

namespace com.selrilio.core.utils
{
	public static class DateTimeUtils
	{
		public static readonly DateTime UTC_EPOCH = new System.DateTime (1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

		public static DateTime DateTimeUtcFromUnixUtcTime (long unixUtcTimeStamp)
		{
			return UTC_EPOCH.AddSeconds (unixUtcTimeStamp).ToUniversalTime ();
		}

		public static DateTime DateTimeUtcFromUnixUtcTimeMillis (long unixUtcTimeMillis)
		{
			return UTC_EPOCH.AddMilliseconds (unixUtcTimeMillis).ToUniversalTime ();
		}

		public static long UnixUtcTimeFromDateTimeUtc (DateTime t)
		{
			// t is subtracted from the epoch without any conversion, so the caller must pass a UTC
			// value. The cast truncates toward zero: 1.9 s becomes 1, and -1.5 s becomes -1.
			return (long)(t - UTC_EPOCH).TotalSeconds;
		}

		public static long UnixUtcTimeMillisFromDateTimeUtc (DateTime t)
		{
			return (long)(t - UTC_EPOCH).TotalMilliseconds;
		}

		public static long UnixTimeFromUtcNow ()
		{
			return (long)(DateTime.UtcNow - UTC_EPOCH).TotalSeconds;
		}

		public static long UnixTimeMillisFromUtcNow ()
		{
			return (long)(DateTime.UtcNow - UTC_EPOCH).TotalMilliseconds;
		}

		public static double UnixTimeFromUtcNowSeconds ()
		{
			// Keeps millisecond precision as a fraction; for example, 1500 ms gives 1.5.
			return UnixTimeMillisFromUtcNow () / 1000d;
		}
	}
}
