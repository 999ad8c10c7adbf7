/*
 * A root response for a newly created player, carrying its ids, generated name and token as
 * elements 1 to 5.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(1390557825u)]
    public class CreatePlayerResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long playerId;

        [ClosElement(2)]
        public string publicId;

        [ClosElement(3)]
        public string generatedName;

        [ClosElement(4)]
        public string token;

        [ClosElement(5)]
        public long userId;

        /// <summary>
        /// Six slots for indices 0 to 5, all null because every field is a long or a string.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[6][];
        }
    }
}
