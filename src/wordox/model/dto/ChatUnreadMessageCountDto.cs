/*
 * Pairs a room id with its unread count as elements 1 and 2, and the type table is three null
 * slots, one for each index from 0 to 2.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class ChatUnreadMessageCountDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string roomId;

        [ClosElement(2)]
        public int count;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
