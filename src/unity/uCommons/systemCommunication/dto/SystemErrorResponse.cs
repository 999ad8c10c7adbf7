/*
 * Error response with an ErrorModule value at element 1 and a reason text at element 2. Its three
 * Type[][] slots are null.
 */
using System;
using com.selrilio.clos;
using unity.uCommons.systemCommunication.dto.android;
namespace unity.uCommons.systemCommunication.dto
{
    public class SystemErrorResponse : ClosObfuscationHelper, SystemResponse
    {
        [ClosElement(1)]
        public ErrorModule type ;
        
        [ClosElement(2)]
        public string reason ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
		};}
    }
}
