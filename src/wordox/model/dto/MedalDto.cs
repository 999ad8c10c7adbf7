/*
 * Root message pairing a MedalTypeDto with an int amount, as elements 1 and 2.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(3451751304u)]
	public class MedalDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public MedalTypeDto type;
		[ClosElement(2)]
		public int amount;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Three null slots cover elements 0 to 2.
			return new Type[3][];
		}
	}
}
