/*
 * One board letter: a character string, x and y coordinates and an owner, as elements 1 to 4. The
 * five-slot type table is all null.
 */
using System;

namespace wordox.model.dto
{
	public class BoardLetterDto : com.selrilio.clos.ClosObfuscationHelper
	{		
		[com.selrilio.clos.ClosElement(1)]
		public string character;
		
		[com.selrilio.clos.ClosElement(2)]
		public int x;
		
		[com.selrilio.clos.ClosElement(3)]
		public int y;
		
		[com.selrilio.clos.ClosElement(4)]
		public int owner;
		
		public BoardLetterDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[5][];
		}
	}
}
