/*
 * Connects a store service to an Android billing layer. It sends command messages through a
 * SystemCommunicationService and handles the response types it registers for in the constructor.
 * Initialization takes two steps: initialize sends an init command, and an IAPAvailableResponse
 * then sets _isInitialized and starts a product query. After that, initialize goes straight to
 * refreshProducts. Query responses rebuild _retrievedProducts from the configured products plus
 * store descriptions. Purchase and restore responses consume successful consumables and notify
 * listeners, with _pendingPurchaseProductId tying a purchase reply or in-app error back to its
 * request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using unity.uCommons.systemCommunication;
using unity.uCommons.systemCommunication.dto;
using unity.uCommons.systemCommunication.dto.android;
using commons.utils;
using commons.utils.extensions;
using com.selrilio.core.services;
using com.selrilio.clos;

namespace unity.uCommons.store.android {
	class AndroidStoreService : AbstractStoreService, Service, StoreService, IncomingSystemCommunicationListener
	{

		private SystemCommunicationService _systemCommunicationService ;
		/// <summary>
		/// Set when an availability response reports billing as unavailable; while it is true,
		/// initialize fails at once instead of sending another init command.
		/// </summary>
		protected bool _billingIsNotAvailable ;
		
		public AndroidStoreService (SystemCommunicationService systemCommunicationService) : base(true)
		{
			_systemCommunicationService = systemCommunicationService;
			// onNewMessage throws for any type outside these six registrations, so a new response
			// type needs both a registration here and a branch there.
			_systemCommunicationService.registerListener (typeof(IAPAvailableResponse), this);
			_systemCommunicationService.registerListener (typeof(IAPPurchaseItemResponse), this);
			_systemCommunicationService.registerListener (typeof(IAPConsumeProductResponse), this);
			_systemCommunicationService.registerListener (typeof(IAPRestoreResponse), this);
			_systemCommunicationService.registerListener (typeof(IAPQueryAvailableProductsResponse), this);
			_systemCommunicationService.registerListener (typeof(SystemErrorResponse), this);
		}

		public void initialize (string serverURL, List<IStoreProduct> products, Dictionary<string, string> parameters, string applicationVersion, string receiverObjectName, string methodName)
		{
			if(_billingIsNotAvailable) {
				notifyRetrieveProductsFailed("in-app service not available");
				return;
			}
			// Before the availability reply arrives, each call resends the init command and resets
			// _products and _retrievedProducts.
			if(!_isInitialized) {
				this._products = products;
				this._retrievedProducts.Clear();
				Debug.LogFormat("sending inApp Initialize command");
				// The native side receives only product ids; types, prices and flags stay in
				// _products.
				List<IAPProduct> productsIds = _products.ConvertAll<IAPProduct>((x) => new IAPProduct(x.id)) ;
				IAPInitializeCommand cmd = new IAPInitializeCommand(serverURL, applicationVersion, productsIds) ;
				_systemCommunicationService.sendMessage(cmd) ;
			} else {
				refreshProducts(products);
			}
		}

		public void refreshProducts(List<IStoreProduct> products) {
			// Until an IAPAvailableResponse sets _isInitialized, a query is reported as a failure
			// rather than sent.
			if(!_isInitialized) {
				notifyRetrieveProductsFailed("service not initialized");
				return;	
			}
			Debug.LogFormat("query available products...");
			if(_products != products) {
				this._products = products;
			}

			// Listeners hear the result through handleQueryAvailableProductResponse once the
			// matching response arrives.
			List<IAPProduct> productsIds = products.ConvertAll<IAPProduct>((x) => new IAPProduct(x.id)) ;
			_systemCommunicationService.sendMessage (new IAPQueryAvailableProductsCommand(productsIds));
		}

		public void setParameter(string name, string val)
		{
			Debug.LogWarningFormat("setParameter() not implemented!!");
			// nothing
		}

		public void setPlayerId (string id, string userId)
		{
			base.setPlayerId (id, userId);
			_systemCommunicationService.sendMessage (new SetPlayerIdCommand(id, userId));
		}

		public void purchase (string productId)
		{
			Debug.LogFormat("sending purchase command : " + productId);
			// Only one purchase is tracked. A second call before the reply overwrites the id, so
			// items for the first product are ignored in handlePurchaseResponse.
			_pendingPurchaseProductId = productId;
			_systemCommunicationService.sendMessage (new IAPPurchaseItemCommand(productId));
		}

		public void restore ()
		{
			Debug.LogFormat("sending restore request...");
			notifyRestoreProductsInProgress();
			_systemCommunicationService.sendMessage (new IAPRestoreCommand());
		}

		public void consumeProduct(string productToken) {
			Debug.LogFormat("sending consume command : producToken={0}", productToken);
			_systemCommunicationService.sendMessage (new IAPConsumeProductCommand(productToken));
		}

		public void onNewMessage(SystemResponse response)
		{
			
			if(response is SystemErrorResponse) {
				Debug.LogFormat("SystemErrorResponse received : " + ((SystemErrorResponse)response).reason);
				SystemErrorResponse err = (SystemErrorResponse)response;
	
				// Errors from other modules are only logged. An in-app error is reported against
				// the pending id, which stays set here.
				if(err.type == ErrorModule.IN_APP_PURCHASE) {
					notifyPurchaseFailed(_pendingPurchaseProductId, err.reason);
				}

			} else if(response is IAPPurchaseItemResponse) {
				Debug.LogFormat("SystemPurchaseItemResponse received");
				IAPPurchaseItemResponse resp = (IAPPurchaseItemResponse)response;
				handlePurchaseResponse (resp);

			} else if(response is IAPAvailableResponse) {
				Debug.LogFormat("IAPAvailableResponse received");
				IAPAvailableResponse resp = (IAPAvailableResponse)response;
				handleInAppPurchaseAvailability (resp.available);
				
			} else if(response is IAPConsumeProductResponse) {
				Debug.LogFormat("IAPConsumeProductResponse received");
				handleConsumeResponse((IAPConsumeProductResponse)response);

			} else if(response is IAPRestoreResponse) {
				Debug.LogFormat("IAPRestoreResponse received");
				handleRestoreResponse((IAPRestoreResponse)response);

			} else if(response is IAPQueryAvailableProductsResponse) {
				Debug.LogFormat("IAPQueryAvailableProductsResponse received");
				handleQueryAvailableProductResponse((IAPQueryAvailableProductsResponse)response);	

			} else {
				throw new Exception("unexpected message type"); 
			}
		}

		private void handleQueryAvailableProductResponse(IAPQueryAvailableProductsResponse resp) {
			if(resp.success) {
				// Cleared only on success; a failed query leaves the previous list in place.
				_retrievedProducts.Clear() ;
				foreach(IAPProductDescription p in resp.products) {
					// The configured product matching each store id supplies type, price, quantity
					// and virtual flag, so a returned id must appear in _products.
					_retrievedProducts.Add(productByGooglePlayProduct(p));
				}
				notifyRetrieveProductsSuccess();
			} else {
				notifyRetrieveProductsFailed(resp.error);
			}
		}

		private void handleRestoreResponse(IAPRestoreResponse resp) {	
			if(resp.success) {
				List<IAPPurchaseStatus> items = resp.items;
				foreach(IAPPurchaseStatus status in items) {
					// Restored purchases also pass the consume check, so owned consumables are
					// consumed again.
					consumeProductsIfNeeded(status);
				}
				notifyRestoreProductsSuccess();
			} else {
				notifyRestoreProductsFailed();
			}
		}

		private void handleConsumeResponse(IAPConsumeProductResponse resp) {
			if(resp.success) {
				Debug.LogFormat("product consumed successfully: token={0}", resp.token);
			} else {
				Debug.LogErrorFormat("product consume failed: token={0} error={1}", resp.token, resp.error);
			}
		}

		private void handleInAppPurchaseAvailability(bool available)
		{
			Debug.LogFormat("InApp available : " + available );
			// Both flags come from the same reply: available=false blocks initialize, and
			// available=true marks the service initialized before refreshProducts runs, which its
			// guard needs.
			this._billingIsNotAvailable = !available;
			this._isInitialized = available;
			if(available) {
				_retrievedProducts.Clear();
				refreshProducts(_products);
			} else {
				notifyRetrieveProductsFailed("in-app service not available (init callback)");
			}
		}

		private void handlePurchaseResponse(IAPPurchaseItemResponse purchaseResponse) {
			try {
				Debug.LogFormat("IAPPurchaseItemResponse reveiced. "	 + purchaseResponse.items);
				List<IAPPurchaseStatus> items = purchaseResponse.items;
				foreach(IAPPurchaseStatus status in items) {
					Debug.LogFormat("processing product: id={0}", status.productId);
					// Items for other product ids are logged and skipped, so a reply without the
					// pending id notifies no one and leaves the pending id set.
					if(status.productId.Equals(_pendingPurchaseProductId)) {
						Debug.LogFormat("pending product found. id={0}, success={1}", status.productId, status.success);
						// Runs before listeners are notified. It does nothing for failed items,
						// since consumeProductsIfNeeded checks success itself.
						consumeProductsIfNeeded(status);
						if(status.success) {
							notifyPurchaseSuccess(status.productId);
						} else {
							notifyPurchaseFailed(status.productId, status.errorType);
						}
						// Cleared only after a matching item is handled, so a later unrelated
						// reply cannot report this product again.
						_pendingPurchaseProductId = null;
					} else {
						Debug.LogFormat("Ignoring unknown product id:{0} - (success={1})", status.productId, status.success);
					}
				}
			} catch(Exception e) {
				// The product id is not known at this point, so the failure is reported with a
				// null id.
				notifyPurchaseFailed(null, e.Message);
				Debug.LogErrorFormat(e.AsString());
			}
		}

		private void consumeProductsIfNeeded(IAPPurchaseStatus purchaseStatus) {
			if(purchaseStatus.success) {
				IStoreProduct product = findProduct(purchaseStatus.productId);
				// Only successful, non-virtual consumables are consumed. Lookup uses
				// _retrievedProducts, so products not yet returned by a query are never consumed.
				if(product != null && ! product.isVirtual && product.productType == ProductType.Consumable) {
					consumeProduct(purchaseStatus.productToken);
				}
			}
		}

		private IStoreProduct findProduct(string productId) {
			// Returns null when no retrieved product has the id. Matching is exact and
			// case-sensitive through string.Equals.
			return _retrievedProducts.Find((x)=> x.id.Equals(productId));
		}

		private StoreProduct productByGooglePlayProduct(IAPProductDescription P)
		{
			IStoreProduct product = _products.Find((x) => x.id.Equals(P.productId));
			// Store data supplies the localized price, title and description. The rest comes from
			// the configured product, with a null argument, 0 and ProductContentType.NONE filling
			// the remaining fields.
			StoreProduct sP = new StoreProduct(product.id,
			                                   product.productType,
			                                   product.price,
			                                   product.quantity,
			                                   product.offered,
			                                   null,
			                                   P.localizedPrice,
			                                   product.isVirtual,
			                                   P.title,
			                                   P.description,
			                                   product.name,
			                                   0,
			                                   ProductContentType.NONE);
			return sP;
		}

		/// <summary>
		/// These explicit interface members forward to the inherited implementations, so listeners
		/// registered either way share one base list.
		/// </summary>
		void StoreService.registerListener (StoreServiceListener l)
		{
			registerListener (l);
		}

		void StoreService.unregisterListener (StoreServiceListener l)
		{
			unregisterListener (l);
		}

		bool StoreService.isRealStore ()
		{
			return isRealStore ();
		}

		bool StoreService.isInitialized {
			get {
				return isInitialized;
			}
		}
	}
}
