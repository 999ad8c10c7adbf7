/*
 * Lists the ruby, coin and joker amounts of a deluxe version and the features it includes.
 */
using System;
using com.selrilio.clos;
using System.Collections.Generic;

namespace wordox.model.dto
{
    public class DeluxeVersionDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public int ruby;

        [ClosElement(2)]
        public int coins;

        [ClosElement(3)]
        public int jokers;

        [ClosElement(4)]
        [ClosPossibleTypes(new Type[] {typeof(FeatureDto)})]
        public List<FeatureDto> includedFeatures;

        public Type[][] getObfuscatedFieldsInfo()
        {
            // Five slots for elements 0 to 4, and only index 4, which holds the includedFeatures
            // list, names a type.
            return new Type[][] {null, null, null, null, new Type[] {typeof(FeatureDto)}};
        }
    }
}
