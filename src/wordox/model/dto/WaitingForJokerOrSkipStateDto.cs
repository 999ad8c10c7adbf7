/*
 * A play state holding the number of available jokers as element 1; its two-slot Type[][] table is
 * all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class WaitingForJokerOrSkipStateDto : ClosObfuscationHelper, PlayStateDto
    {
        [ClosElement(1)]
        public int availJokerCount;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
