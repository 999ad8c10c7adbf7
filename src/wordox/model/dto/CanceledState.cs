/*
 * Game state value type shaped like AutoResignedState: one string field named dummy, element 1.
 */
using System;

namespace wordox.model.dto
{
	public class CanceledState : com.selrilio.clos.ClosObfuscationHelper, GameStateValueDto
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string dummy;
		
		public CanceledState()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[2][];
		}
	}
}
