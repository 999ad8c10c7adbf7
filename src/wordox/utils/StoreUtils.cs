/*
 * Builds the store service for the running platform and gives a store error check. In the editor,
 * a fake store is used whose products are validated by id.
 */
using System;
using com.selrilio.core.services;
using UnityEngine;
using unity.uCommons.store.android;
using unity.uCommons.store.iOS;
using unity.uCommons.store;
using unity.uCommons.systemCommunication;
using wordox.model;


namespace wordox.utils
{
	public static class StoreUtils
	{
		public const float FAKE_STORE_FAIL_RATIO = 0.8f;
		public static StoreService createPlatformStoreService()
		{
			SystemCommunicationService systemCom = ServiceRepository.GetService<SystemCommunicationService>();
			
			// The checks run in this order, so a device build gets its native store before the
			// editor check, and any other platform gets a dummy store.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return new IOSStoreService(systemCom);
			}
			
			if (Application.platform == RuntimePlatform.Android)
			{
				return new AndroidStoreService(systemCom);
			}
			
			if (Application.isEditor)
			{
				FakeStoreService ssVal = new FakeAndroidStoreService(systemCom, FAKE_STORE_FAIL_RATIO);
				ssVal.productValidator = (x) => { return fakeProductValidatorById((x)); };
			
				return ssVal;
			}
			
			return new DummyStoreService();
		}
		
		
		/// <summary>
		/// True only on Android and only for this exact error string; every other platform returns
		/// false whatever the error.
		/// </summary>
		public static bool isItemAlreadyOwnedError(string error)
		{
			return (
			            Application.platform == RuntimePlatform.Android
			        &&  error == "ITEM_ALREADY_OWNED"
			       );
		}
		
		private static bool fakeProductValidatorByUserInput(IStoreProduct x)
		{ 
			return true;
		}
		private static bool fakeProductValidatorById(IStoreProduct x)
		{  
			// The result equals bIsProduct, because the name switch can only set bValid to true
			// inside the branch where it is already true. So an id containing "coins" passes with
			// any name, and an id with none of the three substrings fails.
			bool bIsProduct = ((x.id.Contains("wordoxfree"))
				||  x.id.Contains("coins") 
				||  x.id.Contains("jokers"));
			bool bValid = bIsProduct;
			if (bIsProduct)
			{
				switch (x.name)
				{
				case "premium":
				case "friendsstats": 
				case "stopads": 
				case "userstats": 
					bValid = true;
					break;
					
				default:
					break;
				}
			}
			
			UnityEngine.Debug.LogWarningFormat(
			                                   "fakeProductValidatorById: product id={0} name={2} => valid={1}", 
			                                   x.id, 
			                                   bValid,
			                                   x.name
			                                  );
						
			return bValid;
		}
	}
}
