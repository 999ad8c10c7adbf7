/*
 * String helpers: splits a type's name into space-separated words, and prints any sequence inside
 * brackets.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace com.selrilio.core.utils
{
	public static class TypeExtensions
	{
		public static string HumanReadableName (this Type type)
		{
			List<string> parts = new List<string> ();
			string currentPart = string.Empty;
			char c;
			foreach (var letter in type.Name)
			{
				if (!char.IsLetter(letter) || !char.IsLower(letter)) // add whitespace before upper case letter or any non letter chars
				{
					if (!string.IsNullOrEmpty(currentPart))
					{
						parts.Add(currentPart);
					}
					// Only the first word keeps its case. "MyHTTPClient" becomes "My h t t p
					// client", and "List`1" becomes "List ` 1".
					c = parts.Count == 0 ? letter : char.ToLower(letter);
					currentPart = c.ToString();
				}
				else
				{
					currentPart += letter;
				}
			}

			parts.Add(currentPart);

			return string.Join(" ", parts.ToArray());
		}

		public static string Stringify<T>(this IEnumerable<T> collection) {
			String s = "[";
			foreach (T elm in collection) {
				// A null element adds nothing but its comma, and a trailing comma always remains,
				// as in "[a,,]".
				s += elm + ",";
			}
			s += "]";
			return s;
		}
	}
}
