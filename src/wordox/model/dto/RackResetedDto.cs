/*
 * A game event carrying a reset rack as a list of CharacterDto; slot 1 of its two-slot Type[][]
 * table names CharacterDto for that list.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class RackResetedDto : ClosObfuscationHelper, GameEventDto
    {
        [ClosElement(1), ClosPossibleTypes(typeof(CharacterDto))]
        public List<CharacterDto> rack;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                new Type[] { typeof(CharacterDto) }
            };
        }
    }
}
