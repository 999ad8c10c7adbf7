namespace commons.utils.cache
{
	/// <summary>
	/// One cached item with its key and the size it counts for in the cache.
	/// </summary>
	public class CacheObject<TKey, TItem>
	{
		public readonly TKey Key;
		public readonly TItem Item;
		public readonly long Size;

		public CacheObject(TKey key, TItem item, long size)
		{
			Key = key;
			Item = item;
			Size = size;
		}
	}
}
