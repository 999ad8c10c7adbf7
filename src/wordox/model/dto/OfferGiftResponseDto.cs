/*
 * Root message with a single success flag as element 1.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(3942380722u)]
	public class OfferGiftResponseDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public bool success;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Two null slots cover element numbers 0 and 1.
			return new Type[2][];
		}
	}
}
