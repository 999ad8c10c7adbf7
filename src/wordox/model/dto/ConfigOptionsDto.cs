/*
 * A root response with two boolean options as elements 1 and 2, so the type table needs three
 * slots, all null because neither field is a list or interface.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(3983577955u)]
    public class ConfigOptionsDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public bool showRecovery;

        [ClosElement(2)]
        public bool isSelectableInHallOfFame;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
