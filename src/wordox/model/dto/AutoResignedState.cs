/*
 * Game state value type whose only field is a string named dummy, element 1.
 */
using System;

namespace wordox.model.dto
{
	public class AutoResignedState : com.selrilio.clos.ClosObfuscationHelper, GameStateValueDto
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string dummy;
		
		public AutoResignedState()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}
