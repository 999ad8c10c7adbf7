/*
 * A game state value carrying only a dummy string element; its two-slot Type[][] table stays null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class ResignedState : ClosObfuscationHelper, GameStateValueDto
    {
        [ClosElement(1)]
        public string dummy;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
