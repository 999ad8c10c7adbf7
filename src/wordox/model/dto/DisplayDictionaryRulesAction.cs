/*
 * A post-play action with a single flag, isFreeJoker, as element 1, described by a two-slot type
 * table that is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class DisplayDictionaryRulesAction : ClosObfuscationHelper, PostPlayAction
    {
        [ClosElement(1)]
        public bool isFreeJoker;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
