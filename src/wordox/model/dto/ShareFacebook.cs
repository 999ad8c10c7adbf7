/*
 * Holds the text for a Facebook share in one locale: title, caption, description and action, plus
 * a version. All six elements are strings, so the seven-slot Type[][] table is all null.
 */
using System;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(1216229285)]
    public class ShareFacebook : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string locale;
        [ClosElement(2)]
        public string title;
        [ClosElement(3)]
        public string caption;
        [ClosElement(4)]
        public string description;
        [ClosElement(5)]
        public string action;
        [ClosElement(6)]
        public string version;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[7][];
        }
    }
}
