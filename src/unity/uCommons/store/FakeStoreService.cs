/*
 * Simulates a store with delayed, randomly failing responses. initialize filters the products into
 * _retrievedProducts, then reports success or failure after responseDelay seconds. purchase,
 * refreshProducts and restore go through execute, which fails with probability failRatio. The base
 * constructor receives true, so isRealStore reports true.
 */
using System;
using System.Collections.Generic;
using commons.utils.extensions;
using commons.utils;
using com.selrilio.core.services;
using unity.uCommons.utils;
using UnityEngine;

namespace unity.uCommons.store
{
    // Fake service for testing without a store actually
    public class FakeStoreService : AbstractStoreService, Service, StoreService
    {
        /// <summary>
        /// Probability in [0, 1] that a simulated operation or product fails.
        /// </summary>
        public float failRatio = 0;

        /// <summary>
        /// When set, this alone decides which products are kept, and failRatio is not used for
        /// filtering.
        /// </summary>
        public Func<IStoreProduct, bool> productValidator;

        public float responseDelay = 2f;

        public FakeStoreService(float failRatio = 0) : base(true)
        {
            this.failRatio = failRatio;
        }

        public void initialize(string serverURL, List<IStoreProduct> products, Dictionary<string, string> parameters, string applicationVersion, string receiverObjectName, string methodName)
        {
            _products = products;
            _retrievedProducts.Clear();

            if (productValidator != null)
            {
                foreach (var p in products)
                {
                    if (productValidator(p))
                    {
                        _retrievedProducts.Add(p);
                    }
                }
            }
            else if (failRatio == 0)
            {
                _retrievedProducts.AddAll(_products);
            }
            else
            {
                foreach (var p in products)
                {
                    var rand = UnityEngine.Random.Range(0f, 1f);

                    // A product is kept when the draw is at least failRatio; with 0.25, about
                    // three quarters of the products survive.
                    if (rand >= failRatio)
                    {
                        _retrievedProducts.Add(p);
                    }
                }
            }

            // A ratio of 0.999 or more counts as total failure: _isInitialized stays false and
            // only the failure is reported, though the filtering above has already run.
            if (failRatio >= 0.999)
                UnityHelper.DelayedAction(responseDelay, () => { notifyRetrieveProductsFailed("bla"); });
            else
            {
                // The flag is set at once, before the delayed success notification reaches
                // listeners.
                _isInitialized = true;
                UnityHelper.DelayedAction(responseDelay, notifyRetrieveProductsSuccess);
            }
        }

        public void setParameter(string name, string val)
        {

        }

        public void purchase(string productId)
        {
            // The in-progress notice goes out synchronously; success or failure follows after
            // responseDelay.
            notifyPurchaseInProgress();

            execute(() => { notifyPurchaseSuccess(productId); },
                    () => { notifyPurchaseFailed(productId, "random fake failure"); });
        }

        public void refreshProducts(List<IStoreProduct> products)
        {
            // The argument is ignored; listeners get the products kept by the last initialize.
            execute(() => { notifyRetrieveProductsSuccess(); },
                    () => { notifyRetrieveProductsFailed("random fake failure"); });
        }

        public void restore()
        {

            execute(() => { notifyRestoreProductsSuccess(); },
                    () => { notifyRestoreProductsFailed(); });
        }

        private void execute(Action onSuccess, Action onFail)
        {
            var rand = UnityEngine.Random.Range(0f, 1f);

            // With failRatio 0.3, about 30% of calls schedule onFail; with 0, onSuccess is always
            // scheduled.
            if (rand < failRatio)
                UnityHelper.DelayedAction(responseDelay, onFail);
            else
                UnityHelper.DelayedAction(responseDelay, onSuccess);
        }
    }
}
