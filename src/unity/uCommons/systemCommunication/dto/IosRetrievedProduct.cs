/*
 * Holds one product: its id, a localized price text, a numeric float price, and a localized title
 * and description. It is the element type of the IosRetrieveProductsSuccess list. All six Type[][]
 * slots are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IosRetrievedProduct : ClosObfuscationHelper {
        [ClosElement(1)]
        public string productId ;
        
        [ClosElement(2)]
        public string localisedPrice ;
        
        [ClosElement(3)]
        public float price ;
        
        [ClosElement(4)]
        public string localisedTitle ;
        
        [ClosElement(5)]
        public string localisedDescription ;
        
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
