/*
 * Extension helpers for arrays: a bracketed, comma-joined string form and linear membership tests
 * using Equals.
 */
using System;

namespace com.selrilio.core.utils
{
	public static class ArrayExtensions
	{
		public static string Stringify<T>(this T[] array) {
			String s = "[";
			for (int i = 0; i < array.Length; i++) {
				// Every element gets a trailing comma, so {1, 2} gives "[1,2,]".
				s += array [i].ToString () + ",";
			}
			s += "]";
			return s;
		}

		public static bool Contains<T>(this T[] array, T o) {
			for (int i = 0; i < array.Length; i++) {
				// A null o never matches, even if the array holds null.
				if (o != null && o.Equals(array [i])) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true when os is empty. Each lookup is linear, so the cost is os.Length times
		/// array.Length.
		/// </summary>
		public static bool ContainsAll<T>(this T[] array, T[] os) {
			for (int i = 0; i < os.Length; i++) {
				if (!array.Contains (os [i])) {
					return false;
				}
			}
			return true;
		}
	}
}
