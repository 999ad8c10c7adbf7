/*
 * Response carrying only an error text as element 1. Both slots of its Type[][] table are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IosRestoreProductsFailed : ClosObfuscationHelper, SystemResponse {
        [ClosElement(1)]
        public string error ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
		};}
    }
}
