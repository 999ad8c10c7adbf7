/*
 * Holds one locale's SMS share body plus a version string, as listed by ShareSettings; with three
 * string elements its four-slot table is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(3615840538)]
    public class ShareSms : ClosObfuscationHelper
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
