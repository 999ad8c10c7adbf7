/*
 * Callbacks from the in-app purchase service: product lookup failure, or success with products
 * grouped as rubies, coins, jokers and features, plus purchase and restore success, failure and
 * progress.
 */
using System.Collections.Generic;


namespace wordox.services.inAppPurchase 
{
	public interface InAppPurchaseServiceListener
	{
		void onGetProductsError (string message);

		void onGetProductsSuccess (
		    List<unity.uCommons.store.IStoreProduct> rubies,
		    List<unity.uCommons.store.IStoreProduct> coins, 
		    List<unity.uCommons.store.IStoreProduct> jokers,
		    List<unity.uCommons.store.IStoreProduct> features);

		void onPurchaseSuccess (string productId);
		
		void onPurchaseFailed (string productId, string error);
		
		void onPurchaseInProgress ();

		void onRestoreSuccess ();

		void onRestoreFailed ();

		void onRestoreInProgress ();
	}
}
