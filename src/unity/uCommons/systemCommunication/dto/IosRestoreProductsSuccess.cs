/*
 * Response whose only element is the int field unused. Both slots of its Type[][] table are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IosRestoreProductsSuccess : ClosObfuscationHelper, SystemResponse {
        [ClosElement(1)]
        public int unused ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
		};}
    }
}
