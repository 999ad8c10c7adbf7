// Stand-in for MiniJSON: JSON text to and from Dictionary<string, object>, List<object>, string, long, double, bool and null (through System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers long, others double. Null or invalid text gives null.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) list.Add(ToObject(i));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
				{
					Write(w, obj);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		private static void Write(Utf8JsonWriter w, object v)
		{
			if (v == null) w.WriteNullValue();
			else if (v is string) w.WriteStringValue((string)v);
			else if (v is bool) w.WriteBooleanValue((bool)v);
			else if (v is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry d in (IDictionary)v)
				{
					w.WritePropertyName(d.Key.ToString());
					Write(w, d.Value);
				}
				w.WriteEndObject();
			}
			else if (v is IList)
			{
				w.WriteStartArray();
				foreach (object i in (IList)v) Write(w, i);
				w.WriteEndArray();
			}
			else if (v is char) w.WriteStringValue(v.ToString());
			else if (v is float || v is double || v is decimal) w.WriteNumberValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
			else if (v is ulong) w.WriteNumberValue((ulong)v);
			else if (v is IConvertible && !(v is Enum) && !(v is DateTime)) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
			else w.WriteStringValue(v.ToString());
		}
	}
}
