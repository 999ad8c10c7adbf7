/*
 * A root response that wraps a list of unread counts, one per room.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(1811459631u)]
    public class ChatUnreadMessageCountResponseDto : ClosObfuscationHelper
    {
        /// <summary>
        /// Element 1 is a list, so its concrete item type is named both here and in slot 1 of the
        /// table below, and the two must stay in step.
        /// </summary>
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[] {typeof(ChatUnreadMessageCountDto)})]
        public List<ChatUnreadMessageCountDto> count;

        /// <summary>
        /// Slot 0 is null because no field uses element number 0.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][] {null, new Type[] {typeof(ChatUnreadMessageCountDto)}};
        }
    }
}
