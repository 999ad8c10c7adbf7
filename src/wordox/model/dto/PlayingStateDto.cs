using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    /// <summary>
    /// Playing game state value dto
    /// </summary>
    public class PlayingStateDto : ClosObfuscationHelper, PlayStateDto
    {
        /// <summary>
        /// Placeholder element, so the state serializes with at least one field.
        /// </summary>
        [ClosElement(1)]
        public string dummy;

        /// <summary>
        /// One element, so the array has 2 slots.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
