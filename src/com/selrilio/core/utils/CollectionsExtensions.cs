/*
 * Gives positional access to any ICollection by walking its enumerator. Positions follow the
 * collection's own enumeration order, and each lookup is linear.
 */
using System.Collections.Generic;
namespace com.selrilio.core.utils{
	public static class CollectionsExtensions
	{
		public static T ItemAt<T>(this ICollection<T> collection, int index) {
			int i = 0;
			foreach (T item in collection) {
				if (i == index) {
					return item;
				}
				i++;
			}
			// An out-of-range index yields default(T) instead of throwing. This includes -1 from
			// Last on an empty collection.
			return default(T);
		}
		public static T First<T>(this ICollection<T> collection) {
			return collection.ItemAt (0);
		}

		public static T Last<T>(this ICollection<T> collection) {
			return collection.ItemAt (collection.Count - 1);
		}
	}
}
