/*
 * Store backend contract: initialize with the server URL, the products, parameters, the
 * application version and a receiver object and method name; then purchase, refresh products or
 * restore, and register StoreServiceListener instances to follow the outcome.
 */
using com.selrilio.core.services;
using System.Collections.Generic;

namespace unity.uCommons.store 
{
    public interface StoreService : Service
    {
		void initialize (string serverURL, List<IStoreProduct> products, Dictionary<string, string> parameters, string applicationVersion, string receiverObjectName, string methodName);

		void setParameter (string name, string val);

		void setPlayerId(string id, string userId);
		void purchase (string productId);

		void refreshProducts (List<IStoreProduct> products);
		void restore ();

		//Common Listener stuff
		void registerListener(StoreServiceListener l);
		void unregisterListener(StoreServiceListener l);

		bool isRealStore ();
		bool isInitialized {get;}
    }

}
