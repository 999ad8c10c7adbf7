/*
 * Error details naming the opponent of a canceled game, and one of the two data classes that
 * ErrorResponseDto accepts.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    public class GameCanceledErrorDataDto : ClosObfuscationHelper, IErrorDataDto
    {
        [ClosElement(1)]
        public string opponent;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
