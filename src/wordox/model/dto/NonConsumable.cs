/*
 * Product entry holding a boolean value and a name. Unlike most classes here, its numbering starts
 * at element 0.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class NonConsumable : ClosObfuscationHelper, Product
	{
		[ClosElement(0)]
		public bool value;
		[ClosElement(1)]
		public string name;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Two slots are enough because the elements are numbered 0 and 1, and neither field
			// needs types.
			return new Type[2][];
		}
	}
}
