/*
 * A root response that carries the new message id as element 1, with a two-slot table that is all
 * null because a long field lists no possible types.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(3384424087u)]
    public class ChatSendMessageResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long messageId;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
