/*
 * Keeps key-value pairs in insertion order, handing values back first-in first-out while also
 * allowing lookup and removal by key. A list holds the key order and a dictionary holds the
 * values; Enqueue, Dequeue, Remove and Clear change both under one lock.
 */
using System.Collections.Generic;

namespace com.selrilio.core.collections {

	public class QueueDictionary<K, V> {

		protected readonly List<K> _queue = new List<K>();
		protected readonly Dictionary<K, V> _dict = new Dictionary<K, V>();

		private bool _overwriteKeys;
		private readonly object _lock = new object();

		public QueueDictionary(bool overwriteKeys = true) {
			_overwriteKeys = overwriteKeys;
		}

		public void Enqueue(K key, V value) {
			lock (_lock) {
				// When overwriting is enabled, an existing key is removed first, so the new pair
				// goes to the back of the queue; otherwise Dictionary.Add throws on a duplicate
				// key.
				if (_overwriteKeys) {
					if (_dict.ContainsKey(key)) {
						this.Remove(key);
					}
				}

				_queue.Add(key);
				_dict.Add(key, value);
			}
		}

		public V Dequeue() {
			lock (_lock) {
				if (_queue.Count == 0) {
					// An empty queue returns default(V) instead of throwing.
					return default(V);
				}
				K key = _queue[0];
				V val = _dict[key];
				_queue.RemoveAt(0);
				_dict.Remove(key);
				return val;
			}
		}

		public V Get(K key) {
			if (_dict.Count == 0) {
				return default(V);
			}
			return _dict[key];
		}

		public bool ContainsKey(K key) {
			return _dict.ContainsKey(key);
		}

		public V Remove(K key) {
			lock (_lock) {
				V val = _dict[key];
				_dict.Remove(key);
				_queue.Remove(key);
				return val;
			}
		}

		public int Count {
			get { return _dict.Count; }
		}

		public void Clear() {
			lock (_lock) {
				_dict.Clear();
				_queue.Clear();
			}
		}

		public IEnumerable<K> Keys {
			get { return _dict.Keys; }
		}
	}
}
