/*
 * Game event carrying a rack as a CharacterDto list in element 1, with the list type repeated in
 * type-table slot 1.
 */
using System;
using System.Collections.Generic;

namespace wordox.model.dto
{
	public class BoardResetedDto : com.selrilio.clos.ClosObfuscationHelper, GameEventDto
	{		
		[com.selrilio.clos.ClosElement(1)]
		[com.selrilio.clos.ClosPossibleTypes(new System.Type[] { typeof(CharacterDto) })]
		public List<CharacterDto> rack;
		
		public BoardResetedDto()
		{
		}
		public System.Type[][] getObfuscatedFieldsInfo()
		{
			return new Type[][]
			{
				null
				, new Type[] { typeof(CharacterDto) }
			};
		}
	}
}
