/*
 * Carries one user id as Clos element 1, and its type table has two null slots, for indices 0 and
 * 1.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class ChatRoomBlocker : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long userId;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
