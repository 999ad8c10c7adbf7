/*
 * Response with a product id at element 1 and an error text at element 2. Its three Type[][]
 * slots, slot 0 plus one per element, are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
	/// <summary>
	/// IOS Commands
	/// </summary>
    public class IosPurchaseFailed : ClosObfuscationHelper, SystemResponse {
        [ClosElement(1)]
        public string productId ;
        [ClosElement(2)]
        public string error ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
		};}
    }
}
