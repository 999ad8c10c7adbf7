/*
 * Carries a versioned list of EntryDto entries. Slot 1 of the three-slot Type[][] table names
 * EntryDto for that list; slot 0 and slot 2, for the version string, stay null.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(3621961612)]
    public class PropertiesDto : ClosObfuscationHelper
    {
        [ClosElement(1), ClosPossibleTypes(typeof(EntryDto))]
        public List<EntryDto> entries;
        [ClosElement(2)]
        public string version;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                new Type[] { typeof(EntryDto) },
                null
            };
        }
    }
}
