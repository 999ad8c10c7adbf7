/*
 * Lists the concrete types that a field's values, or its list elements, may have; each type's
 * index in the list is written to the stream.
 */
using System;

namespace com.selrilio.clos
{
	
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class ClosPossibleTypesAttribute : System.Attribute
	{
		public readonly System.Type[] possibleTypes;

		/// <summary>
		/// Leaves possibleTypes null.
		/// </summary>
		public ClosPossibleTypesAttribute()
		{
		}
		public ClosPossibleTypesAttribute(params System.Type[] possibleTypes)
		{
			this.possibleTypes = possibleTypes;
		}

	}

}
