/*
 * Gift id entry carried as ClosElement 1; its type table has two slots, both null.
 */
using System;

namespace wordox.model.dto
{
	public class AcceptGiftACK : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string id;
		
		public AcceptGiftACK()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}
