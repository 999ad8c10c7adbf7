/*
 * Command carrying a server URL, a version string and a product list, all set by its only
 * constructor. The returned Type[][] table is indexed by element number. Slot 3 names IAPProduct
 * as the element type of the products list, whose ClosPossibleTypes attribute holds only null.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPInitializeCommand : ClosObfuscationHelper, SystemCommand
    {
        [ClosElement(1)]
        public string gameServerUrl ;
        
        [ClosElement(2)]
        public string version ;
        
        [ClosElement(3)]
        [ClosPossibleTypes(new Type[]{null})]
        public List<IAPProduct> products ;
        
        public IAPInitializeCommand(string gameServerUrl, string version, List<IAPProduct> products) {
            this.gameServerUrl = gameServerUrl ;
            this.version = version ;
            this.products = products ;
        }
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
			new Type[]{typeof(IAPProduct)},
		};}
    }
}
