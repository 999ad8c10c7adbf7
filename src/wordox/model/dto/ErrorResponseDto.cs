/*
 * A root response for an error, with optional detail data, a message, a stack trace and a code.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(238947030u)]
    public class ErrorResponseDto : ClosObfuscationHelper
    {
        /// <summary>
        /// The field is typed by IErrorDataDto, and either of the two implementing classes shown
        /// can fill it. Both classes must also be listed in table slot 1.
        /// </summary>
        [ClosElement(1)]
        [ClosPossibleTypes(new Type[] {typeof(FacebookErrorDataDto), typeof(GameCanceledErrorDataDto)})]
        public IErrorDataDto data;

        [ClosElement(2)]
        public string message;

        [ClosElement(3)]
        public string stacktrace;

        [ClosElement(4)]
        public string code;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Five slots for elements 0 to 4, and the three string fields need no types.
            return new Type[][]
            {
                null,
                new Type[] {typeof(FacebookErrorDataDto), typeof(GameCanceledErrorDataDto)},
                null,
                null,
                null
            };
        }
    }
}
