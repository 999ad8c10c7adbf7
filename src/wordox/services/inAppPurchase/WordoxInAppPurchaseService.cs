/*
 * Loads the shop catalogue from the game server, sorts it into four categories and hands the
 * non-virtual products to a platform store service for validation and purchase. getProducts starts
 * a server fetch, one at a time, or replays the cached lists to listeners.
 * onGetStoreProductsSuccess builds the lists and calls initStore, and the store's
 * onRetrieveProductsSuccess marks the service initialized and validates the products. Purchase and
 * restore both need initialization and allow one pending operation each, cleared by the store's
 * callbacks. The initialized flag and version are reset when the local player changes, when the
 * shop data expires, or when the store fails to retrieve products.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.services;
using network;
using unity.uCommons.store;
using wordox.model;
using wordox.model.dto;
using commons.utils.extensions;

namespace wordox.services.inAppPurchase
{
    public sealed class WordoxInAppPurchaseService : Service, StoreServiceListener, InAppPurchaseService
    {
        /// <summary>
        /// Fallback price text: grouped number with two decimals, then the currency code. For
        /// example, 1234.5 with "USD" gives "1,234.50 USD" where the culture uses comma grouping
        /// and dot decimals.
        /// </summary>
        private const string DEFAULT_LOCALIZED_PRICE_FORMAT = "{0:#,##0.00} {1}";
        
	    private const string PLAYER_ID_PARAMETER_KEY = "player";
        
        /// <summary>
        /// Product type codes from the server. mkProductType maps "nc" and "p" to NonConsumable,
        /// and anything else, "c" included, to Consumable.
        /// </summary>
        private const string NON_CONSUMABLE_KEY = "nc";
        private const string CONSUMABLE_KEY = "c";
        private const string PACK_KEY = "p";

        /// <summary>
        /// Currency-specific number formats with the symbol written literally. For example, 4.99 in
        /// EUR gives "4.99 €" under dot-decimal cultures.
        /// </summary>
        private readonly Dictionary<string, string> _localizedPriceFormats = new Dictionary<string, string>
        {
            {"EUR", "#,##0.00 €"}
        };
        /// <summary>
        /// Every product from the last catalogue, across all categories; lookups by id and platform
        /// validation use this list.
        /// </summary>
        private readonly List<IStoreProduct> _fullProductList = new List<IStoreProduct>();
        /// <summary>
        /// Listeners are always notified from the last to the first, so one may unregister itself
        /// during a callback without skipping others.
        /// </summary>
        private readonly List<InAppPurchaseServiceListener> _listener = new List<InAppPurchaseServiceListener>(3);

        /// <summary>
        /// Product id to category, rebuilt for each new catalogue. Dictionary.Add throws if one id
        /// appears twice, even in two categories.
        /// </summary>
        private Dictionary<string, ProductCategory> _productCategoryMap;
        private StoreService _storeService;

        /// <summary>
        /// Set while a server fetch is pending, so getProducts does not start a second one.
        /// </summary>
        private bool _retrievingProducts;
        private bool _isInitialized;
        /// <summary>
        /// _isBuying and _isRestoring allow one pending purchase and one pending restore. Only the
        /// store's result callbacks clear them.
        /// </summary>
        private bool _isBuying;
        private bool _isRestoring;

	    private string _buyTransactionUrl;
        /// <summary>
        /// realtimeSinceStartup at the last server reply. It starts at 0, so the first expiry check
        /// measures from app start.
        /// </summary>
        private float _timeSinceLastUpdate;

        private List<IStoreProduct> _coins;
        private List<IStoreProduct> _jokers;
        private List<IStoreProduct> _rubies;
        private List<IStoreProduct> _features;

        /// <summary>
        /// Catalogue version sent with each server request. A reply with a null version keeps the
        /// cached lists, and setNeedReinit clears this value.
        /// </summary>
        private string _version;


        public WordoxInAppPurchaseService(StoreService storeService)
        {
            this._storeService = storeService;
            this._storeService.registerListener(this);

            // A player change forces the next getProducts to fetch the catalogue again.
            AppContext.instance.OnLocalPlayerChanged += () => {
                UnityEngine.Debug.LogFormat("user has changed: reinitialize store needed");
                setNeedReinit();
            };
        }

        private DeluxeVersionDto _deluxeInfo;
        public DeluxeVersionDto deluxeInfo { get { return _deluxeInfo; } }

        #region api
        public void registerServiceListener(InAppPurchaseServiceListener listener)
        {
            this._listener.Add(listener);
        }
        
        public void unregisterServiceListener(InAppPurchaseServiceListener listener)
        {
            if (this._listener.Contains(listener))
            {
                this._listener.Remove(listener);
            }
        }
        
        /// <summary>
        /// Always returns true. When not initialized, results arrive later through listener
        /// callbacks, usually only after the platform store has validated the products.
        /// </summary>
        public bool getProducts()
        {
            // With ShopExpireDuration 600 and a last reply at 100s, any call from 700s on forces a
            // reinit.
            if (UnityEngine.Time.realtimeSinceStartup >= _timeSinceLastUpdate+Svc<SvcConfigManager>.Instance.ShopExpireDuration)
                setNeedReinit();
            
            if (!this._isInitialized)
            {
                if (!this._retrievingProducts)
                {
	                this._retrievingProducts = true;

	                Svc<SvcNetworkServices>.Instance.GetStoreProducts(this.playerId, _version, this.onGetStoreProductsSuccess, this.onGetStoreProductsError);
                }
                else
                {
                    UnityEngine.Debug.LogWarningFormat("Pending retrieving products. Skip getting from store.");
                }
                return true;
            }
            else
            {
                // Already initialized: the cached lists are replayed at once, with no network
                // call.
                for (int i = this._listener.Count - 1; i >= 0; i--)
                {
                    this._listener[i].onGetProductsSuccess(this._rubies, this._coins, this._jokers, this._features);
                }
            }
            return true;
        }

        public IStoreProduct getProduct(string id)
        {
            // Returns null before initialization, and also when no product has the id.
            if (!this._isInitialized)
            {
                return null;
            }
            return this._fullProductList.Find((IStoreProduct x) => x.id == id);
        }
        
        public bool buyProduct(string productId)
        {
            if (this._isInitialized && !this._isBuying)
            {
                this._isBuying = true;

				// Player and user ids are set on the store right before each purchase, so the
				// current local player is the one used.
				this._storeService.setPlayerId(this.playerId.ToString(), this.userId.ToString());

				this._storeService.purchase(productId);
                return true;
            }
            else
            {
                if (this._isBuying)
                {
                    UnityEngine.Debug.LogErrorFormat("Cannot purchase {0} : purchase pending", productId);
                }
                else
                {
                    UnityEngine.Debug.LogErrorFormat("Cannot purchase {0} : service is not initialized", productId);
                }
            }
            return false;
        }

        public bool canSpendRealMoney()
        {
            return this._storeService.isRealStore();
        }

        public bool restore()
        {
            // Mirrors buyProduct: only one restore may be pending, and the restore callbacks clear
            // the flag.
            if (this._isInitialized && !this._isRestoring)
            {
                this._isRestoring = true;

				this._storeService.setPlayerId(this.playerId.ToString(), this.userId.ToString());

                this._storeService.restore();
                return true;
            }
            else
            {
                if (this._isRestoring)
                {
                    UnityEngine.Debug.LogErrorFormat("Cannot restore : another restore is pending");
                }
                else
                {
                    UnityEngine.Debug.LogErrorFormat("Cannot restore : service is not initialized");
                }
            }
            return false;
        }

        public bool isPendingRestore
        {
            get
            {
                return this._isRestoring;
            }
        }
        public bool isPendingPurchase
        {
            get
            {
                return this._isBuying;
            }
        }
        #endregion

        private long playerId { get { return AppContext.instance.localPlayerId; } }

        private long userId { get { return AppContext.instance.localUserId; } }

        private List<IStoreProduct> filterProducts(List<IStoreProduct> products, ProductCategory cat)
        {
            // Uses the map's indexer, so every product id in the list must have a category entry
            // or a KeyNotFoundException is thrown.
            return products.FindAll(x => this._productCategoryMap[x.id].Equals(cat));
        }
        
        private string mkLocalizedPrice(float price, string currency)
        {
            // A null currency makes ToUpper throw; the exception is caught and EUR is used
            // instead.
            try {
                currency = currency.ToUpper();
            }catch(Exception e) {
                UnityEngine.Debug.LogErrorFormat("currency not valid, using default=EUR :", e.AsString());
                currency = "EUR";
            }
            
            string localizedPrice = "";
            // Currency is matched after upper-casing, so "eur" uses the EUR format; for example,
            // "usd" falls through to the default format.
            if (_localizedPriceFormats.ContainsKey(currency))
            {
                localizedPrice = price.ToString(_localizedPriceFormats[currency]);
            }
            else
            {
                localizedPrice = String.Format(DEFAULT_LOCALIZED_PRICE_FORMAT, price, currency);
            }
            return localizedPrice;
        }
        
		private ProductType mkProductType(string s)
		{
			if (s == NON_CONSUMABLE_KEY)
			{
				return ProductType.NonConsumable;
			}
			if (s == PACK_KEY)
			{
				return ProductType.NonConsumable;
			}
			return ProductType.Consumable;
		}
        
        /// <summary>
        /// Only Coins and Jokers get a content type; Rubies and Features map to NONE.
        /// </summary>
        private ProductContentType mkProductContentType(ProductCategory category)
        {
            if (category.Equals(ProductCategory.Coins))
				return ProductContentType.COINS;
            
			if (category.Equals(ProductCategory.Jokers))
				return ProductContentType.JOKERS;
            
			return ProductContentType.NONE;
        }

        /// <summary>
        /// Each product goes both into the returned category list and into the full list. The map
        /// must already exist, as onGetStoreProductsSuccess creates it first.
        /// </summary>
        private List<IStoreProduct> addProductsWithCategory(ProductCategory category, List<ProductDto> dtoList)
        {
            var list = new List<IStoreProduct>();
            foreach (ProductDto dto in dtoList)
            {
                this._productCategoryMap.Add(dto.id, category);
                

                IStoreProduct product = new StoreProduct(
					dto.id, 
					this.mkProductType(dto.type), 
					dto.price, 
					dto.quantity, 
					dto.offered, 
					dto.currency, 
					this.mkLocalizedPrice(dto.price, dto.currency), 
					dto.isVirtual,
					null, 
					null, 
					dto.name,
					dto.stopAdsDuration,
					mkProductContentType(category));
                
                list.Add(product);
                this._fullProductList.Add(product);
            }
            return list;
        }

        private void onGetStoreProductsError(ErrorResponseDto errResponse)
        {
	        // Clearing the flag lets the next getProducts retry. Listeners get a null message when
	        // there is no error response.
	        this._retrievingProducts = false;

            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onGetProductsError(errResponse != null ? errResponse.message : null);
            }
        }


        private void onGetStoreProductsSuccess(StoreProductsResponseDto resp)
        {
            _timeSinceLastUpdate = UnityEngine.Time.realtimeSinceStartup;
            UnityEngine.Debug.LogFormat("onGetStoreProductsSuccess: ");
            this._retrievingProducts = false;
            
			// A non-null reply with a null version marks the service initialized without the
			// platform store and replays the current lists, which are null if no catalogue was
			// ever loaded.
			if (resp != null && resp.version == null)
			{
				this._isInitialized = true;
                for (int i = this._listener.Count - 1; i >= 0; i--)
                {
                    this._listener[i].onGetProductsSuccess(this._rubies, this._coins, this._jokers, this._features);
                }
				return;
            }
            
			// The list and map are reset before rebuilding, since adding an id already in the map
			// would throw.
			this._fullProductList.Clear();
            this._productCategoryMap = new Dictionary<string, ProductCategory>();
            
			this._version = resp.version;
			this._deluxeInfo = resp.deluxe;
			this._rubies = this.addProductsWithCategory(ProductCategory.Rubies, resp.ruby);
			this._features = this.addProductsWithCategory(ProductCategory.Features, resp.features);
			this._coins = this.addProductsWithCategory(ProductCategory.Coins, resp.coins);
			this._jokers = this.addProductsWithCategory(ProductCategory.Jokers, resp.jokers);
			
            // Only non-virtual products go to the platform store; the service stays uninitialized
            // until the store answers through onRetrieveProductsSuccess or
            // onRetrieveProductsFailed.
            List<IStoreProduct> nonVirtualProducts = this._fullProductList.FindAll(x => 
				!x.isVirtual
			);
			
            initStore(nonVirtualProducts);
        }

        private void initStore(List<IStoreProduct> products)
        {
            // The local player id is passed to the store under the "player" key.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { PLAYER_ID_PARAMETER_KEY, this.playerId.ToString() }
            };
            
			this._storeService.initialize(SvcNetworkServices.BuyTransactionUrl, products, parameters, ConfigManager.BUNDLE_VERSION, "__ServicesRoot__", "onMessageFromSystem");
            UnityEngine.Debug.LogFormat("Store initialized with {0} products", products.Count);
            foreach (IStoreProduct p in products)
            {
                UnityEngine.Debug.LogFormat(" - {0}", p.ToString());
            }
        }
        
        /// <summary>
        /// The next getProducts fetches from the server again, sending a null version.
        /// </summary>
        public void setNeedReinit() {
			this._isInitialized = false;
            this._version = null;
		}
        
        private void validateProduct(IStoreProduct validated)
        {
            // Searches the full product list across all categories, not just rubies.
            IStoreProduct inRubyList = this._fullProductList.Find(x => x.id == validated.id);
            if (inRubyList == null)
            {
                UnityEngine.Debug.LogErrorFormat("validation error: product not found : {0}", validated.id);
                return;
            }
            // Marks the product validated and copies the platform's price and localized price,
            // title and description onto the server product.
            inRubyList.update(
				true,
				validated.price,
				validated.localizedPrice,
				validated.localizedTitle,
				validated.localizedDescription
			);
            
            UnityEngine.Debug.LogFormat("Validated product : {0}", inRubyList.ToString());
        }
        
        #region StoreServiceListener methods
        public void onRetrieveProductsSuccess(List<IStoreProduct> products)
        {
            // An empty list counts as a failure, which resets initialization.
            if (products.Count == 0)
            {
                this.onRetrieveProductsFailed("products list retrieved is empty");
                return;
            }
            
            this._isInitialized = true;
            this._retrievingProducts = false;
            
            // Every validated flag is reset first, so products the platform did not return this
            // time stay unvalidated.
            this._fullProductList.ForEach(x => x.isValidatedByPlatform = false);
            
			foreach (IStoreProduct p in products)
			{
				validateProduct(p);
			}
            
			for (int i = this._listener.Count - 1; i >= 0; i--)
			{
				this._listener[i].onGetProductsSuccess(this._rubies, this._coins, this._jokers, this._features);
			}
        }

        public void onRetrieveProductsFailed(string error)
        {
	        // Resetting initialization and version makes the next getProducts go back to the
	        // server.
	        this.setNeedReinit();
            this._retrievingProducts = false;
            UnityEngine.Debug.LogErrorFormat("Cannot retrieve products : Error={0}", new object[]
            {
                error
            });
            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onGetProductsError(error);
            }
        }

        public void onRestoreProductsInProgress()
        {
            UnityEngine.Debug.LogFormat("restore in progress");
            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onRestoreInProgress();
            }
        }

        public void onRestoreProductsFailed()
        {
	        UnityEngine.Debug.LogErrorFormat("restore failed");
            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onRestoreFailed();
            }
            // The flag is cleared after the listeners run, so isPendingRestore still reads true
            // inside their callbacks.
            this._isRestoring = false;
        }

        public void onRestoreProductsSuccess()
        {
            UnityEngine.Debug.LogFormat("restore succeeded");

            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onRestoreSuccess();
            }
            this._isRestoring = false;
        }

        public void onPurchaseSuccess(string productId)
        {
			UnityEngine.Debug.LogFormat("Buying inApp success : "+productId);

            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onPurchaseSuccess(productId);
            }
            // isPendingPurchase is still true during the listener calls. getProduct passes null to
            // the event if the id is unknown or the service was reset meanwhile.
            this._isBuying = false;
            
            WordoxEvents.productBoughtEvent(getProduct(productId));
        }
        
		public void onPurchaseFailed(string productId, string error)
		{
            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onPurchaseFailed(productId, error);
            }
            this._isBuying = false;
        }


        public void onPurchaseInProgress()
        {
            UnityEngine.Debug.LogFormat("purchase in progress");
            for (int i = this._listener.Count - 1; i >= 0; i--)
            {
                this._listener[i].onPurchaseInProgress();
            }
        }

        public enum ProductCategory
        {
            Rubies,
            Features,
            Coins,
            Jokers
        }
        
        /// <summary>
        /// Implements every listener callback as an empty method.
        /// </summary>
        private class DummyInAppPurchaseServiceListener : InAppPurchaseServiceListener
        {
            public void onGetProductsError(string message)
            { }
            
            public void onGetProductsSuccess(List<IStoreProduct> rubies, List<IStoreProduct> coins, List<IStoreProduct> jokers,
                List<IStoreProduct> features)
            { }
            
            public void onPurchaseSuccess(string productId)
            { }
            
            public void onPurchaseFailed(string productId, string error)
            { }
            
            public void onPurchaseInProgress()
            { }
            
            public void onRestoreSuccess()
            { }
            
            public void onRestoreFailed()
            { }

            public void onRestoreInProgress()
            { }
        }
        #endregion
    }
}
