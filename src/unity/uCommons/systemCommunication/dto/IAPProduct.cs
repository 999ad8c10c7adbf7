/*
 * Wraps a single product id set by the constructor. Its two-slot Type[][] table, slot 0 plus
 * element 1, holds only nulls.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPProduct : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string productId ;
        
        public IAPProduct(string productId) {
            this.productId = productId ;
        }
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
		};}
    }
}
