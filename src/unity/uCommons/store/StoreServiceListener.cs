/*
 * Callbacks for store outcomes: restore progress, failure and success, product retrieval success
 * or failure, and purchase success, failure or progress.
 */
using System.Collections.Generic;

namespace unity.uCommons.store 
{
	public interface StoreServiceListener 
	{
		void onRestoreProductsInProgress();
		void onRestoreProductsFailed();
		void onRestoreProductsSuccess();
		void onRetrieveProductsSuccess(List<IStoreProduct> products);
		void onRetrieveProductsFailed (string error);
		void onPurchaseSuccess (string productId);
		void onPurchaseFailed (string productId, string error);
		void onPurchaseInProgress ();
	}
}
