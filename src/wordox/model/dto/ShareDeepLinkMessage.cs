/*
 * Holds one message body for a locale plus a version string, as listed by ShareDeepLink; its
 * four-slot Type[][] table is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(2701687906)]
    public class ShareDeepLinkMessage : ClosObfuscationHelper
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
