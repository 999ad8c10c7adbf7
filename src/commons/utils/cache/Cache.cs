namespace commons.utils.cache
{
	/// <summary>
	/// Size-bounded cache over a storage: a put purges stored items until the new one fits in
	/// Capacity. An item larger than Capacity is not kept.
	/// </summary>
	public class Cache<TKey, TItem>
	{
		private readonly ICacheStorage<TKey, TItem> _storage;

		public long Capacity { get; set; }

		public Cache(ICacheStorage<TKey, TItem> storage, long capacity)
		{
			_storage = storage;
			Capacity = capacity;
		}

		public bool ContainsKey(TKey key)
		{
			return _storage.ContainsKey(key);
		}

		public TItem Get(TKey key)
		{
			CacheObject<TKey, TItem> obj = _storage.Get(key);
			return obj == null ? default(TItem) : obj.Item;
		}

		public void Put(CacheObject<TKey, TItem> obj)
		{
			if (obj.Size > Capacity)
				return;
			long size = _storage.Size;
			while (size + obj.Size > Capacity && _storage.Count > 0)
				size -= _storage.PurgeOneItem();
			_storage.Put(obj);
		}
	}
}
