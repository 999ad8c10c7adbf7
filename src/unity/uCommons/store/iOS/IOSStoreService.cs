/*
 * Drives the native iOS store through the `__Internal` functions and turns its replies into
 * listener notifications. initialize must run first: it keeps the product catalogue, sends the
 * server settings and callback target to native code, and pushes the product ids. Native results
 * come back as iOS response DTOs through the communication service, and onNewMessage maps each one
 * to a notify call on the base class. The _isPurchasing flag allows only one purchase at a time
 * and is cleared only when a success or failure reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using com.selrilio.core.services;
using unity.uCommons.systemCommunication;
using unity.uCommons.systemCommunication.dto;

namespace unity.uCommons.store.iOS
{

	public class IOSStoreService : AbstractStoreService, Service, StoreService, IncomingSystemCommunicationListener
	{
		/// <summary>
		/// Holds the comma-joined ids last sent to native code, so refreshProducts can skip
		/// resending an unchanged list.
		/// </summary>
		private string _currentSerializedProductList ;

		[DllImport("__Internal")]
		private static extern void Store_initialize(string transactionCheckServerURL, string transactionCheckParameters, string callbackTargetName, string callbackName);

		[DllImport("__Internal")]
		private static extern void Store_setProductIds(string serializedProductIds);
		
		[DllImport("__Internal")]
		private static extern void	Store_purchaseProduct(string productId, int quantity);
		
		[DllImport("__Internal")]
		private static extern void	Store_restorePurchasedProducts();

		[DllImport("__Internal")]
		private static extern void	Store_setTransactionCheckParameter(string name, string val);

		/// <summary>
		/// Listeners are registered in the constructor, so replies can be dispatched here before
		/// initialize has run.
		/// </summary>
		public IOSStoreService(SystemCommunicationService systemCommunicationService) : base(true)
		{
			this._isInitialized = false;
			this._isPurchasing = false;

			systemCommunicationService.registerListener (typeof(IosRetrieveProductsSuccess), this);
			systemCommunicationService.registerListener (typeof(IosRetrieveProductsFailed), this);
			systemCommunicationService.registerListener (typeof(IosPurchaseSuccess), this);
			systemCommunicationService.registerListener (typeof(IosPurchaseFailed), this);
			systemCommunicationService.registerListener (typeof(IosPurchaseInProgress), this);
			systemCommunicationService.registerListener (typeof(IosRestoreProductsSuccess), this);
			systemCommunicationService.registerListener (typeof(IosRestoreProductsFailed), this);
			systemCommunicationService.registerListener (typeof(IosRestoreProductsInProgress), this);
		}
			

		public void initialize (string serverURL, List<IStoreProduct> products, Dictionary<string, string> parameters, string applicationVersion, string receiverObjectName, string methodName)
		{
			// Keeps the catalogue because productByItunesProduct later looks up entries by id to
			// merge them with the localised data from the store.
			this._products = products;
			this._retrievedProducts.Clear();

			// Ids are trimmed before joining, so " a" and "a" are sent the same way.
			_currentSerializedProductList = serializeProductIds(products.ConvertAll<string>((x) => x.id.Trim()));
			
			// A non-null dictionary from the caller is written to directly, so after the call it
			// contains the "version" key.
			if(parameters == null) {
				parameters = new Dictionary<string, string>();
			}
			parameters["version"] = applicationVersion;

			// With parameters {"a":"1","version":"2"}, native code receives "a=1|version=2". The
			// store is initialized with the callback target before any product ids are sent.
			Store_initialize(serverURL, serializeParameters(parameters, "|"), receiverObjectName, methodName);
			Store_setProductIds(_currentSerializedProductList);
			
			this._isInitialized = true;
		}
				
		/// <summary>
		/// Throws if initialize has not run. Otherwise it sends the list again only when the joined
		/// string differs, so reordering the same ids still counts as a change.
		/// </summary>
		public void refreshProducts(List<IStoreProduct> products) {

			if(!_isInitialized) {
				throw new Exception("Service not initialized");
			}	

			string newSerializedProductList = serializeProductIds(products.ConvertAll<string>((x) => x.id.Trim()));

			if(! newSerializedProductList.Equals(_currentSerializedProductList)) {
				Store_setProductIds(newSerializedProductList);
				_currentSerializedProductList = newSerializedProductList;
			} 
		}
		
		public void setParameter (string name, string val)
		{
			Store_setTransactionCheckParameter(name, val);
		}
		
		public void setPlayerId (string id, string userId)
		{
			base.setPlayerId (id, userId);

			setParameter("player", id);
		}

		/// <summary>
		/// Starts a purchase only when initialized and no purchase is pending, always with quantity
		/// 1. In every other case it reports failure for the requested id straight away with the
		/// text shown.
		/// </summary>
		public void purchase (string productId)
		{
			if(_isInitialized && ! _isPurchasing) {
				_pendingPurchaseProductId = productId;
				_isPurchasing = true;
				Store_purchaseProduct(_pendingPurchaseProductId, 1);
			} else {
				notifyPurchaseFailed(productId, "Service not initialized");
			}
		}

		/// <summary>
		/// The outcome arrives later as one of the restore messages handled in onNewMessage.
		/// </summary>
		public void restore ()
		{
			if(_isInitialized) {
				Store_restorePurchasedProducts();
			} else {
				notifyRestoreProductsFailed();
			}
		}

		/// <summary>
		/// Joins key=value pairs in the order the dictionary enumerates them. A null or empty
		/// dictionary gives an empty string, and no separator comes before the first pair.
		/// </summary>
		private string serializeParameters(Dictionary<string, string> dict, string separator = "|") {
			string res = string.Empty;
			if(dict != null) {				
				foreach(KeyValuePair<string, string> pair in dict) {
					string c = pair.Key+"="+pair.Value;
					res += res.Length == 0 ? c : separator + c;
				}
			}
			return res;
		}

		/// <summary>
		/// For ["a","b","c"] this gives "a,b,c". An empty list gives an empty string, and a comma
		/// is never placed after the last id.
		/// </summary>
		private string serializeProductIds(List<string> strings) {

			string res = string.Empty;
			for(int i = 0; i < strings.Count; i++) {
				res += strings[i];
				if(i < strings.Count - 1) {
					res += ",";
				}
			}
			return res;
		}
		
		/// <summary>
		/// Dispatches on the runtime type of the message. Any type not listed here throws, so a new
		/// response type registered in the constructor needs its own branch.
		/// </summary>
		public void onNewMessage(SystemResponse message)
		{
			if(message is IosRetrieveProductsSuccess) {
				IosRetrieveProductsSuccess msg = message as IosRetrieveProductsSuccess;
				// Each success reply replaces the whole retrieved list, so products missing from
				// the reply drop out.
				_retrievedProducts.Clear() ;
				if(msg.products != null) {
					foreach(IosRetrievedProduct p in msg.products) {
						_retrievedProducts.Add(productByItunesProduct(p));
					}
				}
				notifyRetrieveProductsSuccess();

			} else if(message is IosRetrieveProductsFailed) {
				IosRetrieveProductsFailed msg = message as IosRetrieveProductsFailed;
				notifyRetrieveProductsFailed(msg.error);

			} else if(message is IosPurchaseSuccess) {
				// The pending flag is cleared on success and on failure but not on in-progress, so
				// purchase stays blocked until a final result arrives.
				this._isPurchasing = false;
				IosPurchaseSuccess msg = message as IosPurchaseSuccess;
				notifyPurchaseSuccess(msg.productId);	

			} else if(message is IosPurchaseFailed) {
				this._isPurchasing = false;
				IosPurchaseFailed msg = message as IosPurchaseFailed;
				notifyPurchaseFailed(msg.productId, msg.error);	

			} else if(message is IosPurchaseInProgress) {
				notifyPurchaseInProgress();			
				
			} else if(message is IosRestoreProductsSuccess) {
				notifyRestoreProductsSuccess();	

			} else if(message is IosRestoreProductsFailed) {
				notifyRestoreProductsFailed();	

			} else if(message is IosRestoreProductsInProgress) {
				notifyRestoreProductsInProgress();		

			} else {

				throw new Exception("Unexpected message type: " + message.GetType());
			}
		}
		
		/// <summary>
		/// Copies id, type, price, quantity and the other catalogue fields from the entry whose id
		/// matches the store's product id, and takes the localised price, title and description
		/// from the store reply.
		/// </summary>
		private StoreProduct productByItunesProduct(IosRetrievedProduct P)
		{
			IStoreProduct product = _products.Find((x)=> x.id.Equals(P.productId));
			StoreProduct sP = new StoreProduct(product.id,
			                                   product.productType,
			                                   product.price,
			                                   product.quantity,
			                                   product.offered,
			                                   null,
			                                   P.localisedPrice,
			                                   product.isVirtual,
			                                   P.localisedTitle,
											   P.localisedDescription,
			                                   product.name,
			                                   0,
			                                   ProductContentType.NONE);
			return sP;
		}

		/// <summary>
		/// The explicit interface members from here on only pass through to the members inherited
		/// from the base class.
		/// </summary>
		void StoreService.registerListener(StoreServiceListener l)
		{
			registerListener (l);
		}
		
		void StoreService.unregisterListener(StoreServiceListener l)
		{
			unregisterListener (l);
		}
		
		bool StoreService.isRealStore()
		{
			return isRealStore ();
		}
		
		bool StoreService.isInitialized
		{
			get {
				return isInitialized;
			}
		}
	}
}
