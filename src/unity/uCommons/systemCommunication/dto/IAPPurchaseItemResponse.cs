/*
 * Response holding a list of purchase statuses. Slot 1 of its Type[][] table names
 * IAPPurchaseStatus as the list's element type, which the ClosPossibleTypes attribute leaves as
 * null.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPPurchaseItemResponse : ClosObfuscationHelper, SystemResponse
    {
        [ClosPossibleTypes(new Type[]{null})]
        [ClosElement(1)]
        public List<IAPPurchaseStatus> items ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			new Type[]{typeof(IAPPurchaseStatus)},
		};}
    }
}
