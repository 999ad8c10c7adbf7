/*
 * A Multimap built on a SortedDictionary, so keys and getAllValues follow ascending key order.
 */
using System.Collections.Generic;

namespace com.selrilio.core.collections {
	public class SortedMultimap<K, V> : Multimap<K, V> {
		public SortedMultimap() : this(null) {
		}

		public SortedMultimap(Multimap<K, V> source) : base(new SortedDictionary<K, List<V>>(), source) {
		}
	}
}
