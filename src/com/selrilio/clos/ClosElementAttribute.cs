/*
 * Marks a field for serialization and gives the numeric id written before its value.
 */
using System;

namespace com.selrilio.clos
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class ClosElementAttribute : System.Attribute
	{
		public readonly int id;			public ClosElementAttribute(int id)
		{
			this.id = id;
		}

	}
}
