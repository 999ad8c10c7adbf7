/*
 * A root response naming the player and the id of the removed friend as elements 1 and 2. Neither
 * field is a list or interface, so the three-slot table stays null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(36942293u)]
    public class DeleteFriendResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long playerId;

        [ClosElement(2)]
        public string friendId;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
