/*
 * Returns a list of SponsorPaySpace items as its only element; slot 1 of the Type[][] table names
 * SponsorPaySpace, and slot 0 is left null.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(2006056178)]
    public class SponsorPaySettingsResponse : ClosObfuscationHelper
    {
        [ClosElement(1), ClosPossibleTypes(typeof(SponsorPaySpace))]
        public List<SponsorPaySpace> item;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                new Type[] { typeof(SponsorPaySpace) }
            };
        }
    }
}
