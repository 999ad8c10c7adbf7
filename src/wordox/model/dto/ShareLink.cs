/*
 * Pairs an app name with an app URL as elements 1 and 2; its three-slot Type[][] table is all
 * null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    public class ShareLink : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string appName;
        [ClosElement(2)]
        public string appUrl;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
