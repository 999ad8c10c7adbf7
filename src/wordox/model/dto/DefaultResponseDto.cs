/*
 * A root response that reports success and carries a list of actions, and it implements
 * ActionAwareDto.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(498192637u)]
    public class DefaultResponseDto : ClosObfuscationHelper, ActionAwareDto
    {
        [ClosElement(1)]
        public bool success;

        /// <summary>
        /// The list is typed by the ActionDto interface, so the concrete class
        /// FacebookNotificationDto is named here and again in table slot 2, which matches element
        /// 2.
        /// </summary>
        [ClosElement(2)]
        [ClosPossibleTypes(new Type[] {typeof(FacebookNotificationDto)})]
        public List<ActionDto> actions;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                null,
                new Type[] {typeof(FacebookNotificationDto)},
            };
        }
    }
}
