/*
 * Response listing product descriptions, with a success flag and an error text. Slot 1 of the
 * Type[][] table names IAPProductDescription for the list at element 1, and slots 0, 2 and 3 are
 * null.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPQueryAvailableProductsResponse : ClosObfuscationHelper, SystemResponse
    {
        [ClosPossibleTypes(new Type[]{null})]
        [ClosElement(1)]
        public List<IAPProductDescription> products ;
        
        [ClosElement(2)]
        public bool success ;
        
        [ClosElement(3)]
        public string error ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			new Type[]{typeof(IAPProductDescription)},
			null,
			null,
		};}
    }
}
