/*
 * Describes a board as a list of boxes plus its width and height.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    public class ConfigurationDto : ClosObfuscationHelper
    {
        /// <summary>
        /// Slot 1 of the returned table repeats BoxDto, and any new list or interface field must
        /// put its types at the index equal to its element number.
        /// </summary>
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[] {typeof(BoxDto)})]
        public List<BoxDto> boxes;

        [ClosElement(2)]
        public int width;

        [ClosElement(3)]
        public int height;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Four slots for elements 0 to 3, and only index 1 holds types.
            return new Type[][]
            {
                null,
                new Type[] {typeof(BoxDto)},
                null,
                null
            };
        }
    }
}
