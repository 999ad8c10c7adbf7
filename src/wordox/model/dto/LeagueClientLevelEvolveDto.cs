/*
 * Root message with a lastLevel, declared as a long, and a nextLevel, declared as an int, as
 * elements 1 and 2.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(4285630872u)]
	public class LeagueClientLevelEvolveDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public long lastLevel;
		[ClosElement(2)]
		public int nextLevel;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Three null slots cover element numbers 0 to 2.
			return new Type[3][];
		}
	}
}
