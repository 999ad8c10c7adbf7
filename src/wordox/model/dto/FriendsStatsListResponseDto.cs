/*
 * A root response that wraps the list of friend stats rows.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(2769492182u)]
    public class FriendsStatsListResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[] {typeof(FriendsStatsListItemDto)})]
        public List<FriendsStatsListItemDto> items;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Two slots: index 0 is unused, and index 1 names FriendsStatsListItemDto to match the
            // items list at element 1.
            return new Type[][]
            {
                null,
                new Type[] {typeof(FriendsStatsListItemDto)}
            };
        }
    }
}
