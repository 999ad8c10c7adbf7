/*
 * Command carrying a product list set by the constructor. Slot 1 of the Type[][] table matches
 * element 1 and names IAPProduct as the list's element type. The ClosPossibleTypes attribute on
 * that field holds only null.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPQueryAvailableProductsCommand : ClosObfuscationHelper, SystemCommand
    {
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[]{null})]
        public List<IAPProduct> products ;
        
        public IAPQueryAvailableProductsCommand(List<IAPProduct> products) {
            this.products = products ;
        }
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			new Type[]{typeof(IAPProduct)},
		};}
    }
}
