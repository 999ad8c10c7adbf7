/*
 * Storage behind a cache: keyed put, get and lookup, item count and total size, clearing, and
 * purging a single item.
 */
namespace commons.utils.cache
{
    public interface ICacheStorage<TKey, TItem>
    {
        int Count { get; }
        long Size { get; }

        void Put( CacheObject<TKey, TItem> obj );
        CacheObject<TKey, TItem> Get( TKey key );
        
        bool ContainsKey( TKey key );
       
        void Clear();

        long PurgeOneItem();
    }
}
