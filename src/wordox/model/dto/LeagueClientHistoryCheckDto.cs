/*
 * Root message with a single hasHistory flag as element 1.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(1471340049u)]
	public class LeagueClientHistoryCheckDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public bool hasHistory;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// There are two slots, for element numbers 0 and 1, and both are null.
			return new Type[2][];
		}
	}
}
