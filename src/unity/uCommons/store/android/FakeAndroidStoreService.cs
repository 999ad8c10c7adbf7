/*
 * Subscribes to the Android in-app purchase responses and the system error response delivered by
 * the system communication service, and only logs each message it receives without forwarding it
 * to store listeners. Any purchase behaviour comes from the FakeStoreService base, which receives
 * failRatio unchanged, or 0 when the caller leaves it out.
 */
using UnityEngine;
using unity.uCommons.systemCommunication;
using com.selrilio.core.services;
using unity.uCommons.systemCommunication.dto;
using com.selrilio.clos;

namespace unity.uCommons.store.android
{
	public class FakeAndroidStoreService : FakeStoreService, IncomingSystemCommunicationListener
	{
		public FakeAndroidStoreService(SystemCommunicationService systemCommunicationService, float failRatio = 0)
			: base(failRatio)
		{

			systemCommunicationService.registerListener (typeof(IAPAvailableResponse), this);
			systemCommunicationService.registerListener (typeof(IAPPurchaseItemResponse), this);
			systemCommunicationService.registerListener (typeof(IAPRestoreResponse), this);
			systemCommunicationService.registerListener (typeof(IAPConsumeProductResponse), this);
			systemCommunicationService.registerListener (typeof(IAPQueryAvailableProductsResponse), this);
			systemCommunicationService.registerListener (typeof(SystemErrorResponse), this);
		}
		
		/// <summary>
		/// Called by the communication service for every registered response type. The message is
		/// concatenated into the format string and then logged.
		/// </summary>
		public void onNewMessage (SystemResponse message)
		{
			Debug.LogFormat("onNewMessage: message="+message);
		}
		
	}
}
