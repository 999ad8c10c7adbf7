/*
 * An action carrying a recipient, a message and a data string. It is the concrete item type for
 * the action lists in DefaultResponseDto and GameResignResponseDto.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class FacebookNotificationDto : ClosObfuscationHelper, ActionDto
    {
        [ClosElement(1)]
        public string recipient;

        [ClosElement(2)]
        public string message;

        [ClosElement(3)]
        public string data;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[4][];
        }
    }
}
