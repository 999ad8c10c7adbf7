/*
 * Names one feature as element 1. DeluxeVersionDto holds a list of these, and the type table has
 * two null slots.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class FeatureDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string name;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
