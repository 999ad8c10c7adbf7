/*
 * Command whose only element is the boolean _dummy. Both slots of its Type[][] table are null.
 */
using System;
using com.selrilio.clos;
namespace unity.uCommons.systemCommunication.dto
{
    public class IAPRestoreCommand : ClosObfuscationHelper, SystemCommand
    {
        
        [ClosElement(1)]
        public bool _dummy ;
		public System.Type[][] getObfuscatedFieldsInfo() { return new Type[][] {
			null,
			null,
		};}
    }
}
