/*
 * Formats times for display using the current localization. A Unix millisecond timestamp becomes
 * the local weekday and long time. A remaining duration becomes a countdown built from localized
 * week, day, hour, minute and second strings.
 */
using System;
using System.Globalization;
using com.selrilio.core.utils;
using UnityEngine;

namespace wordox.utils
{
	public static class DateTimeToStringUtils
	{
		/// <summary>
		/// The language code has '_' replaced by '-' to form a culture name, for example fr_FR
		/// becomes fr-FR.
		/// </summary>
		public static string DescDay(long date)
		{
			DateTime localDate = DateTimeUtils.DateTimeUtcFromUnixUtcTimeMillis(date).ToLocalTime();
			return localDate.ToString("dddd ", CultureInfo.CreateSpecificCulture(Localization.instance.currentLanguage.Replace('_', '-'))) + localDate.ToString("T", CultureInfo.CreateSpecificCulture(Localization.instance.currentLanguage.Replace('_', '-')));
		}

		public static string DescTimer(long timeLeftInSeconds)
		{
			return DescTimer(TimeSpan.FromSeconds(timeLeftInSeconds));
		}

		public static string DescTimer(DateTime dateTime)
		{
			// Dates already past give a negative span, which prints as zero seconds.
			return DescTimer(dateTime - DateTime.Now);
		}

		public static string DescTimer(TimeSpan timeSpan)
		{
			if (timeSpan <= TimeSpan.FromSeconds(1.0))
			{
				return string.Format(Localization.instance.Get("Txt.Home.Actu.Second"),  0);
			}
			string str = string.Empty;
			bool ifTrueMinutesNotNeeded = true;
			bool ifTrueSecondsNotNeeded = true;
			bool ifTrueHoursNeeded = true;
			// Showing weeks or days suppresses minutes and seconds, and showing hours suppresses
			// seconds. Example: 9 days 3 hours 20 minutes gives 1 week, 2 days and 3 hours, while
			// 90 seconds gives 1 minute and 30 seconds.
			if (timeSpan.TotalDays > 7.0)
			{
				int weeks = timeSpan.Days / 7;
				str = str + string.Format(Localization.instance.Get("Txt.Home.Actu.Week"), weeks) + " ";
				timeSpan = timeSpan.Subtract(new TimeSpan(weeks * 7, 0, 0, 0, 0));
				ifTrueMinutesNotNeeded = false;
				ifTrueSecondsNotNeeded = false;
			}
			if (timeSpan.TotalHours > 24.0 && ifTrueHoursNeeded)
			{
				str = str + string.Format(Localization.instance.Get("Txt.Home.Actu.Day"), timeSpan.Days) + " ";
				timeSpan = timeSpan.Subtract(new TimeSpan(timeSpan.Days, 0, 0, 0, 0));
				ifTrueMinutesNotNeeded = false;
				ifTrueSecondsNotNeeded = false;
			}
			if (timeSpan.TotalMinutes > 60.0)
			{
				str = str + string.Format(Localization.instance.Get("Txt.Home.Actu.Hour"), timeSpan.Hours) + " ";
				timeSpan = timeSpan.Subtract(new TimeSpan(0, timeSpan.Hours, 0, 0, 0));
				ifTrueMinutesNotNeeded = false;
			}
			if (timeSpan.TotalSeconds > 60.0 && ifTrueSecondsNotNeeded)
			{
				str = str + string.Format(Localization.instance.Get("Txt.Home.Actu.Minute"), timeSpan.Minutes) + " ";
				timeSpan = timeSpan.Subtract(new TimeSpan(0, 0, timeSpan.Minutes, 0, 0));
			}
			if (timeSpan.TotalMilliseconds > 1000.0 && ifTrueMinutesNotNeeded)
			{
				str += string.Format(Localization.instance.Get("Txt.Home.Actu.Second"), timeSpan.Seconds);
			}
			// Every part except seconds ends with a space.
			return str;
		}
	}

}
