/*
 * Describes one product with five strings: id, title, description, localized price and product
 * type. Its Type[][] table has six null slots, slot 0 plus one for each of elements 1 to 5.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPProductDescription : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string productId ;
        
        [ClosElement(2)]
        public string title ;
        
        [ClosElement(3)]
        public string description ;
        
        [ClosElement(4)]
        public string localizedPrice ;
        
        [ClosElement(5)]
        public string productType ;
        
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
