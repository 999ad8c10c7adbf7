/*
 * Holds shared state for store implementations and fans out store events to listeners. Subclasses
 * fill the product lists and flags, then call the protected notify methods. Each notify method
 * calls the matching callback on every registered listener, in registration order, on the calling
 * thread.
 */
using System.Collections.Generic;
using commons.utils;

namespace unity.uCommons.store
{
    public abstract class AbstractStoreService
    {
        /// <summary>
        /// This same list instance is handed to listeners on retrieval success, so they see later
        /// clears and refills made by the subclass.
        /// </summary>
        protected readonly List<IStoreProduct> _retrievedProducts = new List<IStoreProduct>();

        protected bool _isInitialized;

        protected bool _isPurchasing;

        protected string _pendingPurchaseProductId;

        /// <summary>
        /// Duplicates are allowed: a listener registered twice is called twice, and each unregister
        /// removes one occurrence.
        /// </summary>
        protected List<StoreServiceListener> _listeners = new List<StoreServiceListener>();

        protected List<IStoreProduct> _products;

        protected string _playerId;

        protected string _userId;

        /// <summary>
        /// Fixed at construction; isRealStore only reports it.
        /// </summary>
        private bool _isRealStore;

        protected AbstractStoreService(bool isReal)
        {
            _isRealStore = isReal;
        }

        public bool isInitialized
        {
            get { return _isInitialized; }
        }

        /// <summary>
        /// Only stores the ids for subclasses; nothing here validates or sends them.
        /// </summary>
        public void setPlayerId(string playerId, string userId)
		{
            _playerId = playerId;
            _userId = userId;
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
            return _isRealStore;
        }

        /// <summary>
        /// Count is re-read on each step, so a listener added during dispatch is also called in the
        /// same pass. The error text defaults to "" when omitted.
        /// </summary>
        protected void notifyPurchaseFailed(string productId, string error = "")
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onPurchaseFailed(productId, error);
        }

        protected void notifyPurchaseSuccess(string productId)
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onPurchaseSuccess(productId);
        }

        protected void notifyRetrieveProductsFailed(string error)
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRetrieveProductsFailed(error);
        }

        protected void notifyRetrieveProductsSuccess()
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRetrieveProductsSuccess(_retrievedProducts);
        }

        protected void notifyRestoreProductsSuccess()
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRestoreProductsSuccess();
        }

        protected void notifyRestoreProductsFailed()
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRestoreProductsFailed();
        }

        protected void notifyRestoreProductsInProgress()
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onRestoreProductsInProgress();
        }

        protected void notifyPurchaseInProgress()
        {
            for (int i = 0; i < _listeners.Count; i++)
                _listeners[i].onPurchaseInProgress();
        }
    }
}
