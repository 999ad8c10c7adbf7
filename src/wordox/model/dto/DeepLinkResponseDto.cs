/*
 * A root response carrying a message string and a version string as elements 1 and 2, and its type
 * table has three null slots.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(2278992600u)]
    public class DeepLinkResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string message;

        [ClosElement(2)]
        public string version;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
