// Stand-in for the Unity engine's JsonUtility: real JSON (System.Text.Json) over public and [SerializeField] fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Read(type, doc.RootElement, null);
		}

		/// Sets the fields of an existing object from the JSON; fields it does not name keep their values.
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			using (JsonDocument doc = JsonDocument.Parse(json))
				Fill(objectToOverwrite, doc.RootElement);
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
						yield return f;
		}

		static void Fill(object target, JsonElement e)
		{
			if (e.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				JsonElement v;
				if (e.TryGetProperty(f.Name, out v)) f.SetValue(target, Read(f.FieldType, v, f.GetValue(target)));
			}
		}

		static object Read(Type t, JsonElement e, object existing)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? (existing ?? Activator.CreateInstance(t)) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			// Enum values may be given here either by name or by number; Unity's JsonUtility
			// writes and reads enums only as numbers.
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
				return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? (object)e.GetString() : e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				if (e.ValueKind != JsonValueKind.Array) return existing;
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Read(et, x, null));
				if (!t.IsArray) return list;
				Array a = Array.CreateInstance(et, list.Count);
				list.CopyTo(a, 0);
				return a;
			}
			// Any other class or struct is created and filled whether or not its type is marked
			// [Serializable]; Unity fills fields of custom classes only when the type carries that
			// attribute.
			if (typeof(Object).IsAssignableFrom(t)) return existing;
			object o = existing ?? New(t);
			Fill(o, e);
			return o;
		}

		static object New(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
