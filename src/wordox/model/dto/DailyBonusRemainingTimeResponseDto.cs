/*
 * A root response holding the seconds left before the daily bonus, as a long in element 1, with a
 * two-slot type table that is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(3578810305u)]
    public class DailyBonusRemainingTimeResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public long remainingTimeInSeconds;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[2][];
        }
    }
}
