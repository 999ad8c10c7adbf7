/*
 * Implements the store contract with no products and no delay. Initialize and refresh report a
 * retrieval failure, purchase reports a failure, and restore reports success. Each report goes
 * synchronously to the listeners registered at call time. Parameters and player ids are ignored.
 */
using System.Collections.Generic;
using com.selrilio.core.services;

namespace unity.uCommons.store
{
    public class DummyStoreService : Service, StoreService
    {
        /// <summary>
        /// Keeps its own listener list because this class does not derive from
        /// AbstractStoreService.
        /// </summary>
        private List<StoreServiceListener> _listeners = new List<StoreServiceListener>();

        public void initialize(string serverURL, List<IStoreProduct> products, Dictionary<string, string> parameters,
            string applicationVersion, string receiverObjectName, string methodName)
        {
            // The failure is reported inside the call, so listeners must be registered before
            // initialize or they miss it.
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRetrieveProductsFailed("No product");
        }

        public void setParameter(string name, string val)
        {

        }

        public void purchase(string productId)
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onPurchaseFailed(productId, "Nothing to buy");
        }

        public void registerListener(StoreServiceListener l)
        {
            _listeners.Add(l);
        }

        public void unregisterListener(StoreServiceListener l)
        {
            _listeners.Remove(l);
        }

        public bool isRealStore()
        {
            return false;
        }

        public void refreshProducts(List<IStoreProduct> products)
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRetrieveProductsFailed("No product");
        }

        public bool isInitialized
        {
            // Reports initialized even though initialize stores nothing.
            get { return true; }
        }

        public void setPlayerId(string id, string userId)
        {

        }

        public void restore()
        {
            // Restore reports success with nothing to restore, so callers take their normal
            // success path.
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRestoreProductsSuccess();
        }
    }
}
