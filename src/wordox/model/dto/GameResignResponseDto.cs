/*
 * A root response after resigning a game, with the game id, type, follow-up actions, a theirTurn
 * flag and a version, and it implements ActionAwareDto.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(1324061532u)]
    public class GameResignResponseDto : ClosObfuscationHelper, ActionAwareDto
    {
        [ClosElement(1)]
        public long id;

        [ClosElement(2)]
        public GameTypeDto type;

        /// <summary>
        /// As in DefaultResponseDto, the ActionDto items are limited to FacebookNotificationDto,
        /// which is repeated at table index 3 for element 3.
        /// </summary>
        [ClosElement(3)]
        [ClosPossibleTypes(new Type[] {typeof(FacebookNotificationDto)})]
        public List<ActionDto> actions;

        [ClosElement(4)]
        public bool theirTurn;

        [ClosElement(5)]
        public int version;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                null,
                null,
                new Type[] {typeof(FacebookNotificationDto)},
                null,
                null
            };
        }
    }
}
