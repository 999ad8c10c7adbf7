using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace commons.utils.extensions
{
	public static class TypeUtilExtensions
	{
		/// <summary>
		/// Type, message and stack trace of the exception and of its inner exceptions.
		/// </summary>
		public static string AsString(this Exception e)
		{
			return e == null ? "null" : e.ToString();
		}

		/// <summary>
		/// "{k1=v1, k2=v2}"; a null table gives "null".
		/// </summary>
		public static string AsString(this IDictionary dict)
		{
			if (dict == null)
				return "null";
			StringBuilder sb = new StringBuilder("{");
			foreach (DictionaryEntry entry in dict)
			{
				if (sb.Length > 1)
					sb.Append(", ");
				sb.Append(entry.Key).Append('=').Append(entry.Value);
			}
			return sb.Append('}').ToString();
		}

		/// <summary>
		/// The table as JSON text.
		/// </summary>
		public static string toJson(this IDictionary dict)
		{
			return MiniJSON.Json.Serialize(dict);
		}

		public static void AddAll<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			foreach (T item in items)
				collection.Add(item);
		}

		/// <summary>
		/// Parses "k1=v1,k2=v2" into the given dictionary (a new one when null) and returns it. An
		/// entry without '=' maps to an empty value.
		/// </summary>
		public static Dictionary<string, string> AsParamsDict(this string str, Dictionary<string, string> dict)
		{
			if (dict == null)
				dict = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(str))
				return dict;
			foreach (string entry in str.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = entry.IndexOf('=');
				if (eq < 0)
					dict[entry] = string.Empty;
				else
					dict[entry.Substring(0, eq)] = entry.Substring(eq + 1);
			}
			return dict;
		}
	}
}
