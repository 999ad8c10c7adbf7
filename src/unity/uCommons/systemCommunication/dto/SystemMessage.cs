/*
 * Envelope for responses from the iOS store. Its single element can hold any of the eight iOS
 * store response types. DefaultSystemCommunicationService tries this envelope first when it
 * decodes incoming bytes.
 */
using System;
using com.selrilio.clos;

namespace unity.uCommons.systemCommunication.dto
{
	
	[ClosRootElement(3782824632u)]
	public class SystemMessage : ClosObfuscationHelper
	{
		[ClosElement(1)]
		[ClosPossibleTypes(new Type[] { typeof(IosPurchaseSuccess), typeof(IosPurchaseFailed), typeof(IosPurchaseInProgress), typeof(IosRetrieveProductsSuccess), typeof(IosRetrieveProductsFailed), typeof(IosRestoreProductsSuccess), typeof(IosRestoreProductsFailed), typeof(IosRestoreProductsInProgress)})]
		public SystemResponse message;
		
		/// <summary>
		/// Index 0 is null and index 1 repeats the attribute's type list, so any change to the
		/// possible types has to be made in both places.
		/// </summary>
		public Type[][] getObfuscatedFieldsInfo ()
		{
			return new Type[][] { null, new Type[] { typeof(IosPurchaseSuccess), typeof(IosPurchaseFailed), typeof(IosPurchaseInProgress), typeof(IosRetrieveProductsSuccess), typeof(IosRetrieveProductsFailed), typeof(IosRestoreProductsSuccess), typeof(IosRestoreProductsFailed), typeof(IosRestoreProductsInProgress) } };
		}
	}


}
