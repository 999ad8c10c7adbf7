/*
 * Command naming one item id, set by the constructor. Its Type[][] table has slot 0 and slot 1,
 * both null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPPurchaseItemCommand : ClosObfuscationHelper, SystemCommand
    {
        
        [ClosElement(1)]
        public string itemId ;

        public IAPPurchaseItemCommand (string itemId) {
            this.itemId = itemId ;
        }
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
		};}
    }
}
