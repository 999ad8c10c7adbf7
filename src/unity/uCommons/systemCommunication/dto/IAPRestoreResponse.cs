/*
 * Response listing purchase statuses, with a success flag and an error text. Slot 1 of the
 * Type[][] table names IAPPurchaseStatus for the list at element 1, and the other three slots are
 * null.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPRestoreResponse : ClosObfuscationHelper, SystemResponse
    {
        [ClosPossibleTypes(new Type[]{null})]
        [ClosElement(1)]
        public List<IAPPurchaseStatus> items ;
        
        [ClosElement(2)]
        public bool success ;
        
        [ClosElement(3)]
        public string error ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			new Type[]{typeof(IAPPurchaseStatus)},
			null,
			null,
		};}
    }
}
