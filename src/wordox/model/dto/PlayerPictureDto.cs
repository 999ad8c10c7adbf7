/*
 * Root message carrying two picture strings, picture and pictureMedium, as elements 1 and 2.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(664010210u)]
	public class PlayerPictureDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public string picture;
		[ClosElement(2)]
		public string pictureMedium;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Three null slots cover element numbers 0 to 2.
			return new Type[3][];
		}
	}
}
