/*
 * Response carrying a token, a success flag and an error text at elements 1 to 3. Its returned
 * Type[][] table has four null slots: slot 0 plus one per element number.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPConsumeProductResponse : ClosObfuscationHelper, SystemResponse
    {
        [ClosElement(1)]
        public string token ;
        
        [ClosElement(2)]
        public bool success ;
        
        [ClosElement(3)]
        public string error ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
			null,
		};}
    }
}
