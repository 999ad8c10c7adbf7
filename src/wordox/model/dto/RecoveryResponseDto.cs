/*
 * Returns two player ids, oldPlayerId and retrievePlayerId, as Clos elements 1 and 2, with an
 * all-null three-slot Type[][] table.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(2693650153)]
    public class RecoveryResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long oldPlayerId;
        [ClosElement(2)]
        public long retrievePlayerId;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
