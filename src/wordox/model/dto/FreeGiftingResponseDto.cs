/*
 * A root response with a list of gifts and three message counters, for received, offered and asked
 * gifts.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(666076536u)]
    public class FreeGiftingResponseDto : ClosObfuscationHelper
    {
        /// <summary>
        /// The items are declared as MessageDto, but GiftMessageDto is the only type listed, both
        /// here and in table slot 1.
        /// </summary>
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[] {typeof(GiftMessageDto)})]
        public List<MessageDto> gifts;

        [ClosElement(2)]
        public MessageCountDto receivedGifts;

        [ClosElement(3)]
        public MessageCountDto offeredGifts;

        [ClosElement(4)]
        public MessageCountDto asskedGifts;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // The three MessageCountDto fields are single objects of fixed type, so slots 2 to 4
            // stay null.
            return new Type[][]
            {
                null,
                new Type[] {typeof(GiftMessageDto)},
                null,
                null,
                null
            };
        }
    }
}
