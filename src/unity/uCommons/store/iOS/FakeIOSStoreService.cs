/*
 * Subscribes to the eight iOS store response types delivered by the system communication service,
 * and only logs each message it receives without forwarding it to store listeners. Purchase
 * behaviour comes from the FakeStoreService base, which receives failRatio unchanged, or 0 when
 * omitted.
 */
using UnityEngine;
using unity.uCommons.systemCommunication;
using com.selrilio.core.services;
using unity.uCommons.systemCommunication.dto;
using com.selrilio.clos;

namespace unity.uCommons.store.iOS
{
	public class FakeIosStoreService : FakeStoreService, IncomingSystemCommunicationListener
	{
		public FakeIosStoreService(SystemCommunicationService systemCommunicationService, float failRatio = 0)
			: base(failRatio)
		{
			// The list of types matches IOSStoreService, so if both are registered on one
			// communication service, each receives every iOS response.
			systemCommunicationService.registerListener (typeof(IosRetrieveProductsSuccess), this);
			systemCommunicationService.registerListener (typeof(IosRetrieveProductsFailed), this);
			systemCommunicationService.registerListener (typeof(IosPurchaseSuccess), this);
			systemCommunicationService.registerListener (typeof(IosPurchaseFailed), this);
			systemCommunicationService.registerListener (typeof(IosPurchaseInProgress), this);
			systemCommunicationService.registerListener (typeof(IosRestoreProductsSuccess), this);
			systemCommunicationService.registerListener (typeof(IosRestoreProductsFailed), this);
			systemCommunicationService.registerListener (typeof(IosRestoreProductsInProgress), this);
		}
		
		public void onNewMessage (SystemResponse message)
		{
			Debug.LogFormat("onNewMessage: message="+message);
		}
		
	}
}
