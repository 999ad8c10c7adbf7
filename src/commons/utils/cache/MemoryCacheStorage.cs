/*
 * Stores objects in a dictionary by key, with their keys in a linked list in put order and a
 * running sum of their sizes; PurgeOneItem drops the front key and returns its size, which Cache
 * subtracts from its own total, or 0 when nothing is stored.
 */
using System.Collections.Generic;

namespace commons.utils.cache
{
	/// <summary>
	/// Keeps cached objects in memory; the oldest put is purged first.
	/// </summary>
	public class MemoryCacheStorage<TKey, TItem> : ICacheStorage<TKey, TItem>
	{
		private readonly Dictionary<TKey, CacheObject<TKey, TItem>> _objects = new Dictionary<TKey, CacheObject<TKey, TItem>>();
		private readonly LinkedList<TKey> _order = new LinkedList<TKey>();
		private long _size;

		public int Count { get { return _objects.Count; } }

		public long Size { get { return _size; } }

		public void Put(CacheObject<TKey, TItem> obj)
		{
			// Removing first keeps each key in the order list once, moves a re-put key to the
			// back, and takes its old size off the total before the new size is added.
			Remove(obj.Key);
			_objects[obj.Key] = obj;
			_order.AddLast(obj.Key);
			_size += obj.Size;
		}

		public CacheObject<TKey, TItem> Get(TKey key)
		{
			CacheObject<TKey, TItem> obj;
			_objects.TryGetValue(key, out obj);
			return obj;
		}

		public bool ContainsKey(TKey key)
		{
			return _objects.ContainsKey(key);
		}

		public void Clear()
		{
			_objects.Clear();
			_order.Clear();
			_size = 0;
		}

		public long PurgeOneItem()
		{
			return _order.Count == 0 ? 0 : Remove(_order.First.Value);
		}

		private long Remove(TKey key)
		{
			CacheObject<TKey, TItem> obj;
			if (!_objects.TryGetValue(key, out obj))
				return 0;
			_objects.Remove(key);
			_order.Remove(key);
			_size -= obj.Size;
			return obj.Size;
		}
	}
}
