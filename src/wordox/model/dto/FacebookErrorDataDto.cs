/*
 * Holds error details as a type and a message in elements 1 and 2, and it is one of the two data
 * classes that ErrorResponseDto accepts.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class FacebookErrorDataDto : ClosObfuscationHelper, IErrorDataDto
    {
        [ClosElement(1)]
        public string type;

        [ClosElement(2)]
        public string message;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
