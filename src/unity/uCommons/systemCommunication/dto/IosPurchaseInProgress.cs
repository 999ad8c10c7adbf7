/*
 * Response whose only element is the int field unused. Both Type[][] slots are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IosPurchaseInProgress : ClosObfuscationHelper, SystemResponse {
        [ClosElement(1)]
        public int unused ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
		};}
    }
}
