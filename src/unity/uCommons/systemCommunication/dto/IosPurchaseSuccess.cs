/*
 * Response carrying only a product id as element 1. Both Type[][] slots are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IosPurchaseSuccess : ClosObfuscationHelper, SystemResponse {
        [ClosElement(1)]
        public string productId ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
		};}
    }
}
