/*
 * A root response that wraps a list of friends.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(3481997967u)]
    public class FacebookFriendsResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[] {typeof(FriendDto)})]
        public List<FriendDto> friends;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Slot 1 names FriendDto to match the list at element 1, and slot 0 is unused.
            return new Type[][] { null, new Type[] {typeof(FriendDto)}};
        }
    }
}
