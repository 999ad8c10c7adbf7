/*
 * Marks a class as a top-level serializable type and gives the id written after the protocol
 * version.
 */
using System;

namespace com.selrilio.clos
{
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class ClosRootElementAttribute : System.Attribute
	{	
		public readonly int id;
		
		public ClosRootElementAttribute(int id)
		{
			this.id = id;
		}
		
		/// <summary>
		/// Casts to int without a check, so in an unchecked context 4294967295 is stored as -1. The
		/// stream carries that same int.
		/// </summary>
		public ClosRootElementAttribute(uint id)
		{
			this.id = (int)id;
		}
	}
}
