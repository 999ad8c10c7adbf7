/*
 * Holds the outcome for one product: product id, success flag, error text, product token and error
 * type. It implements SystemResponse itself and is also the element type of the lists in
 * IAPPurchaseItemResponse and IAPRestoreResponse. All six Type[][] slots are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPPurchaseStatus : ClosObfuscationHelper, SystemResponse
    {
        [ClosElement(1)]
        public string productId ;
        
        [ClosElement(2)]
        public bool success ;
        
        [ClosElement(3)]
        public string error ;
        
        [ClosElement(4)]
        public string productToken ;
        
        [ClosElement(5)]
        public string errorType ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
			null,
			null,
			null,
		};}

    }
}
