/*
 * Holds a Twitter share body for one locale with a version string; no element is a list, so the
 * four-slot Type[][] table stays all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(3124723124)]
    public class ShareTwitter : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string locale;
        [ClosElement(2)]
        public string body;
        [ClosElement(3)]
        public string version;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[4][];
        }
    }
}
