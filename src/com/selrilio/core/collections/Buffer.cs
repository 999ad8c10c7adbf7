/*
 * A list-backed buffer that keeps only the newest items up to a fixed capacity and drops the
 * oldest when it overflows.
 */
using System.Collections;
using System.Collections.Generic;

namespace com.selrilio.core.collections {

    public class Buffer<T> : IEnumerable<T> {

        private int _capacity;
        private readonly List<T> _items;

        public Buffer(int capacity) {
            _capacity = capacity;
            _items = new List<T>(_capacity);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Returns the live list, so items added through it skip the capacity trim.
        /// </summary>
        public List<T> Items {
            get {
                return _items;
            }
        }

        /// <summary>
        /// Appends first, then removes index 0 once Count exceeds capacity. With capacity 2, adding
        /// a, b and c leaves b and c. With capacity 0, every added item is removed at once.
        /// </summary>
        public void Add(T item) {
            _items.Add(item);
            if (_items.Count > _capacity) {
                _items.RemoveAt(0);
            }
        }

        public int Capacity {
            get { return _capacity; }
        }

        public int Count {
            get { return _items.Count; }
        }

        public void Clear() {
            _items.Clear();
        }

        public T Get(int index) {
            return _items[index];
        }

        public void RemoveAt(int index) {
            _items.RemoveAt(index);
        }

        public IEnumerator<T> GetEnumerator() {
            return _items.GetEnumerator();
        }
    }
}
