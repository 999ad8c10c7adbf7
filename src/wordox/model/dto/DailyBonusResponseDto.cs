/*
 * A root response with the coins granted and the timestamp of the next bonus as elements 1 and 2,
 * described by a three-slot type table that is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(4176327768u)]
    public class DailyBonusResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int coins;

        [ClosElement(2)]
        public long nextDailyBonusTimesamp;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
