using com.selrilio.core.services;
using unity.uCommons.store;

namespace wordox.services.inAppPurchase 
{
	public interface InAppPurchaseService : Service  
	{

		/// <summary>
		/// The outcome arrives through InAppPurchaseServiceListener; the bool is only the immediate
		/// answer.
		/// </summary>
		bool getProducts();

		IStoreProduct getProduct(string id);

		bool buyProduct (string productId);

		bool restore ();

		bool isPendingRestore
		{
			get;
		}

		bool isPendingPurchase
		{
			get;
		}

		// Returns false when user account is not allowed to spend real money
		bool canSpendRealMoney();

		void registerServiceListener (InAppPurchaseServiceListener listener);
		void unregisterServiceListener (InAppPurchaseServiceListener listener);
		void setNeedReinit ();
	}
}
