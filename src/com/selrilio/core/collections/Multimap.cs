/*
 * Maps each key to a list of values, held in a dictionary the caller can supply, which decides key
 * order. get hands out copies of the stored lists, and the copy constructor copies each source
 * list, so changes to those copies do not reach the map.
 */
using System.Collections.Generic;

namespace com.selrilio.core.collections {
	public class Multimap<K, V> {

		private readonly IDictionary<K, List<V>> _map;

		public Multimap() : this(new Dictionary<K, List<V>>()) {
		}

		public Multimap(IDictionary<K, List<V>> mapImplementation) : this(mapImplementation, null) {
		}

		public Multimap(Multimap<K, V> source) : this(new Dictionary<K, List<V>>(), source) {
		}

		public Multimap(IDictionary<K, List<V>> mapImplementation, Multimap<K, V> source) {
			this._map = mapImplementation;
			if (source != null) {
				ICollection<K> keys = source.getKeySet();
				foreach (K key in keys) {
					// Add throws if mapImplementation already holds one of the source's keys.
					_map.Add(key, new List<V>(source.get(key)));
				}
			}
		}


		/// <summary>
		/// Removing and then adding replaces the list whether or not the key was already present.
		/// </summary>
		public void replaceValues(K key, IEnumerable<V> values) {
			_map.Remove(key);
			_map.Add(key, new List<V>(values));
		}

		public void add(K key, V value) {
			List<V> values;
			if (_map.ContainsKey(key)) {
				values = _map[key];
			} else {
				values = new List<V>();
				_map.Add(key, values);
			}
			values.Add(value);
		}

		public void addKey(K key) {
			if (!_map.ContainsKey(key)) {
				_map.Add(key, new List<V>());
			}
		}

		public List<V> get(K key) {
			if (_map.ContainsKey(key)) {
				return new List<V>(_map[key]);
			}
			return new List<V>();
		}

		public ICollection<K> getKeySet() {
			return _map.Keys;
		}

		/// <summary>
		/// Values come grouped by key, in the dictionary's key enumeration order.
		/// </summary>
		public List<V> getAllValues() {
			List<V> allValues = new List<V>();
			foreach (K key in _map.Keys) {
				allValues.AddRange(_map[key]);
			}
			return allValues;
		}

		public void clear() {
			_map.Clear();
		}

		/// <summary>
		/// Removes only the first equal value, and the key stays even when its list becomes empty,
		/// so containsKey still returns true.
		/// </summary>
		public bool remove(K key, V value) {
			if (_map.ContainsKey(key)) {
				var values = _map[key];
				return values.Remove(value);
			}
			return false;
		}

		public bool removeAllValues(K key) {
			return _map.Remove(key);
		}

		public bool containsKey(K key) {
			return _map.ContainsKey(key);
		}

	}

}
