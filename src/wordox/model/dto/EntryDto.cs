/*
 * A pair of key and value strings as elements 1 and 2, with a three-slot type table that lists no
 * types.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class EntryDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string key;

        [ClosElement(2)]
        public string value;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
