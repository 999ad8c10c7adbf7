using System;
using System.Collections;
using System.Collections.Generic;

namespace com.selrilio.core.collections {
    /// <summary>
    /// Capacity must be positive, because every index step takes a modulo by it. _head is the slot
    /// just before the first item, and _tail holds the last item.
    /// </summary>
    public class CircularBuffer<T> : ICollection<T> {
        private int _maxSize;

        private int _head;
        private int _tail;
        private int _size;
        private T[] _buffer;

        public CircularBuffer(int capacity) {
            _maxSize = capacity;
            _buffer = new T[capacity];
            // Example with capacity 3: AddToTail(a) moves _tail to 1 and stores a there. The head
            // item is then slot (0 + 1) % 3 = 1.
            _head = 0;
            _tail = 0;
            _size = 0;
        }

        #region IEnumerable implementation

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        ///     Called when a new item is added to the buffer, but an older item is automatically overwritten.
        /// </summary>
        public event Action<int, T> OnItemOverwritten = (_, __) => { };

        /// <summary>
        ///     Clear out the whole circular buffer of old data to default values.
        /// </summary>
        public void Clear() {
            for (var i = 0; i < _maxSize; i++) {
                _buffer[i] = default(T);
            }

            _head = 0;
            _tail = 0;
            _size = 0;
        }

        /// <summary>
        ///     Removes the head of the buffer, protecting against underflow.
        /// </summary>
        public T RemoveHead() {
            if (!IsEmpty) {
                _size--;
                // The slot is not cleared, so the removed value stays in the array until it is
                // overwritten.
                _head = ((_head) + 1) % _maxSize;
                return _buffer[_head];
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        ///     Removes the tail of the buffer, protecting against underflow.
        /// </summary>
        public T RemoveTail() {
            if (!IsEmpty) {
                _size--;
                T val = _buffer[_tail];
                // Adding _maxSize before the modulo keeps the result non-negative when stepping
                // back from slot 0.
                _tail = ((_tail) - 1 + _maxSize) % _maxSize;
                return val;
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        ///     Adds a new object before the head of the buffer.
        /// </summary>
        public void AddToHead(T obj) {
            // The item goes into the slot before the head, then _head steps back one more.
            if (!IsFull) {
                _size++;
                _buffer[_head] = obj;
                _head = ((_head) - 1 + _maxSize) % _maxSize;
            } else {
                // overwrite some data!
                int overwrittenIndex = _head;

                // When the buffer is full, _head equals _tail, so this slot holds the last item.
                // It is dropped, and the tail moves back with the head.
                T overwrittenItem = _buffer[overwrittenIndex];
                _buffer[_head] = obj;
                _head = ((_head) - 1 + _maxSize) % _maxSize;
                _tail = _head;

                // call delegate
                OnItemOverwritten(overwrittenIndex, overwrittenItem);
            }
        }

        /// <summary>
        ///     Adds a new object after the tail of the buffer.
        /// </summary>
        public void AddToTail(T obj) {
            if (!IsFull) {
                _size++;
                _tail = (_tail + 1) % _maxSize;
                _buffer[_tail] = obj;
            } else {
                // overwrite some data
                _tail = (_tail + 1) % _maxSize;

                // When the buffer is full, the slot after _tail holds the first item. It is
                // overwritten, and _head moves onto it so the next item becomes the head.
                T overwrittenItem = _buffer[_tail];
                _buffer[_tail] = obj;
                _head = _tail;

                // call delegate
                OnItemOverwritten(_tail, overwrittenItem);
            }
        }

        /// <summary>
        ///     Index based access to the buffer.  Note that for this function alone, the head has an index of 0 and the tail
        ///     will be index of count-1.
        /// </summary>
        public T this[int index] {
            get {
                if (index < 0 || index >= _size) {
                    throw new IndexOutOfRangeException();
                }

                // Logical index 0 maps to array slot _head + 1, wrapping. Example: with capacity 3
                // and _head 2, index 1 reads slot 1.
                T obj = _buffer[((_head) + index + 1) % _maxSize];
                return obj;
            }
        }

        /// <summary>
        ///     The index of the head of the circular buffer.
        /// </summary>
        public int HeadIndex {
            // This is an array slot, not a logical index; TailIndex is also an array slot.
            get { return ((_head) + 1) % _maxSize; }
        }

        /// <summary>
        ///     The index of the tail of the circular buffer.
        /// </summary>
        public int TailIndex {
            get { return _tail; }
        }

        /// <summary>
        ///     Returns the item at the head of the circular buffer.
        /// </summary>
        public T Head {
            // Head and Tail do no emptiness check. On an empty buffer they return whatever the
            // slot holds, which is default(T) after construction or Clear.
            get { return _buffer[((_head) + 1) % _maxSize]; }
        }

        /// <summary>
        ///     Returns the item at the tail of the circular buffer.
        /// </summary>
        public T Tail {
            get { return _buffer[_tail]; }
        }

        /// <summary>
        ///     The number of elements in the buffer.
        /// </summary>
        public int Count {
            get { return _size; }
        }

        /// <summary>
        ///     The maximum capacity of the buffer.
        /// </summary>
        public int Capacity {
            get { return _maxSize; }
        }

        /// <summary>
        ///     Is the buffer empty?
        /// </summary>
        public bool IsEmpty {
            get { return (_size == 0); }
        }

        /// <summary>
        ///     Is the buffer full?
        /// </summary>
        public bool IsFull {
            get { return (_size == _maxSize); }
        }

        /// <summary>
        ///     Retrieves the index of the given item in the buffer. Equality checking uses Equals.
        /// </summary>
        public int IndexOf(T obj) {
            // Returns the array slot of the first match, not the indexer's position; -1 means the
            // item is absent.
            for (int i = 0; i < _size; i++) {
                int index = ((_head) + i + 1) % _maxSize;
                if (_buffer[index].Equals(obj)) {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        ///     Determines whether the buffer contains a specific item.
        /// </summary>
        public bool Contains(T obj) {
            return IndexOf(obj) != -1;
        }

        /// <summary>
        ///     Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        ///     An <see cref="IEnumerator" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<T> GetEnumerator() {
            int i = 0;
            // Count is read on every step, so adding or removing items during enumeration changes
            // what is yielded.
            while (i < Count) {
                yield return this[i];
                ++i;
            }
        }



        public void Add(T item) {
            AddToTail(item);
        }

        public void CopyTo(T[] array, int arrayIndex) {
            // Copies in head-to-tail order. The array must have room for Count items from
            // arrayIndex, or IndexOutOfRangeException is thrown part way.
            for (int i = 0; i < _size; i++) {
                int index = ((_head) + i + 1) % _maxSize;
                array[arrayIndex + i] = _buffer[index];
            }
        }

        public bool Remove(T item) {
            // Arbitrary removal is not offered; use RemoveHead or RemoveTail.
            throw new NotSupportedException();
        }

        public bool IsReadOnly {
            get { return false; }
        }
    }
}
