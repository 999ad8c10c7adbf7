/*
 * Envelope for responses from the Android side. Its single element can hold the seven IAP and
 * system error response types listed. DefaultSystemCommunicationService uses it only when decoding
 * as SystemMessage throws.
 */
using System;
using com.selrilio.clos;

namespace unity.uCommons.systemCommunication.dto
{

	// Used to describe message from system to unity
	[ClosRootElement(2433014044u)]
	public class SystemToUnityMessage : ClosObfuscationHelper
	{
		[ClosElement(1)]
		[ClosPossibleTypes(new Type[] { typeof(IAPPurchaseStatus), typeof(IAPPurchaseItemResponse), typeof(IAPRestoreResponse), typeof(IAPConsumeProductResponse), typeof(IAPQueryAvailableProductsResponse), typeof(IAPAvailableResponse), typeof(SystemErrorResponse)})]
		public SystemResponse message;
		
		/// <summary>
		/// The list at index 1 repeats the ClosPossibleTypes list above, and the two must stay
		/// identical.
		/// </summary>
		public Type[][] getObfuscatedFieldsInfo ()
		{
			return new Type[][] { null, new Type[] { typeof(IAPPurchaseStatus), typeof(IAPPurchaseItemResponse), typeof(IAPRestoreResponse), typeof(IAPConsumeProductResponse), typeof(IAPQueryAvailableProductsResponse), typeof(IAPAvailableResponse), typeof(SystemErrorResponse) } };
		}
	}
}
