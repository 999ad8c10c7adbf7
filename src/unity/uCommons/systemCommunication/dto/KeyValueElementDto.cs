/*
 * A string key and a string value at elements 1 and 2. The three slots of its Type[][] table are
 * all null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class KeyValueElementDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string key ;
        
        [ClosElement(2)]
        public string value ;
        
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
			null,
		};}
    }
}
