/*
 * Holds one locale's e-mail share text, a subject and body, with a version string; four scalar
 * elements leave the five-slot table all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(421716502)]
    public class ShareMail : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string locale;
        [ClosElement(2)]
        public string subject;
        [ClosElement(3)]
        public string body;
        [ClosElement(4)]
        public string version;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[5][];
        }
    }
}
