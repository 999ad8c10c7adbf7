/*
 * Reads typed values from a notification's data dictionary by key, falling back to a caller-given
 * default when the key is absent. Each public overload passes a selector returning the
 * notification's Data to a private typed helper. That helper supplies a default factory and a
 * converter to the single generic TryParseInfo. Only key presence is checked, so a present value
 * that Convert cannot parse throws (for example a FormatException) instead of returning the
 * default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using commons.utils;
using commons.utils.extensions;
using UnityEngine;

namespace unity.uCommons.notifications
{
    public static class RemoteNotificationExtensions
	{
        public static long TryParseInfo(this Notification notif, string key, long defValue = -1)
        {
            return TryParseInfoLong(notif, key, (n) => n.Data, defValue);
        }

        public static List<long> TryParseInfoList(this Notification notif, string key)
        {
            return TryParseInfoList(notif, key, (n) => n.Data, Convert.ToInt64);
        }

        /// <summary>
        /// The overload that runs is picked by the static type of defValue: an int default reads
        /// through Convert.ToInt32, a long default through Convert.ToInt64.
        /// </summary>
        public static int TryParseInfo(this Notification notif, string key, int defValue = -1)
        {
            return TryParseInfoInt32(notif, key, (n) => n.Data, defValue);
        }

        public static string TryParseInfo(this Notification notif, string key, string defValue = null)
        {
            return TryParseInfoString(notif, key, (n) => n.Data, defValue);
        }

        public static bool TryParseInfo(this Notification notif, string key, bool defValue = false)
        {
            return TryParseInfoBool(notif, key, (n) => n.Data, defValue);
        }


        private static List<T> TryParseInfoList<Notif, T>(Notif notif, string key, Func<Notif, IDictionary> getData, Converter<string, T> convert)
        {
            return TryParseInfo(notif, key, getData, () => new List<T>(), (obj) =>
            {
                // The stored value is treated as a comma-separated string with empty pieces
                // dropped, so "3,,7" yields [3, 7]. A missing key yields a new empty list rather
                // than null.
                var objAsStringList = (obj as string).Split(new []{ ','}, StringSplitOptions.RemoveEmptyEntries).ToList();
                return objAsStringList.ConvertAll(convert);
            });
        }

        private static long TryParseInfoLong<Notif>(Notif notif, string key, Func<Notif, IDictionary> getData, long defaultValue = -1)
        {
            return TryParseInfo(notif, key, getData, () => defaultValue, Convert.ToInt64);
        }

        private static int TryParseInfoInt32<Notif>(Notif notif, string key, Func<Notif, IDictionary> getData, int defaultValue = -1)
        {
            return TryParseInfo(notif, key, getData, () => defaultValue, Convert.ToInt32);
        }

        private static string TryParseInfoString<Notif>(Notif notif, string key, Func<Notif, IDictionary> getData, string defaultValue = null)
        {
            return TryParseInfo(notif, key, getData, () => defaultValue, Convert.ToString);
        }

        private static bool TryParseInfoBool<Notif>(Notif notif, string key, Func<Notif, IDictionary> getData, bool defaultValue = false)
        {
            // "1" and "0" are mapped by hand because Convert.ToBoolean only accepts "True"/"False"
            // text (any case). So "1" gives true, "0" gives false, and "true" goes through
            // Convert.
            return TryParseInfo(notif, key, getData, () => defaultValue, (obj) => obj.Equals("1")?true:obj.Equals("0")?false:Convert.ToBoolean(obj));
        }

        private static T TryParseInfo<Notif, T>(Notif notif, string key, Func<Notif, IDictionary> getData, Func<T> getDefaultValue, Converter<object, T> convert)
        {
            var table = getData(notif);
            // IDictionary.Contains tests only the key, so a key stored with a null value still
            // reaches the converter instead of the default.
            return table.Contains(key) ? convert(table[key]) : getDefaultValue();
        }
    }
}
