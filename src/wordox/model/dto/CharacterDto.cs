/*
 * One character sent as a string in element 1; RackBuilder reads only its first char.
 */
using System;

namespace wordox.model.dto
{
	public class CharacterDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string value;
		
		public CharacterDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}
