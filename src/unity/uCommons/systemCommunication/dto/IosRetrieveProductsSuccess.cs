/*
 * Response listing retrieved products. Slot 1 of the Type[][] table names IosRetrievedProduct as
 * the element type of that list, whose ClosPossibleTypes attribute holds only null.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;
namespace unity.uCommons.systemCommunication.dto
{
    public class IosRetrieveProductsSuccess : ClosObfuscationHelper, SystemResponse {
        [ClosPossibleTypes(new Type[]{null})]
        [ClosElement(1)]
        public List<IosRetrievedProduct> products ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			new Type[]{typeof(IosRetrievedProduct)},
		};}
    }
}
