/*
 * Lets a collection announce its changes through the CollectionChanged event.
 */
namespace PlatformSupport.Collections.Specialized
{
    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
