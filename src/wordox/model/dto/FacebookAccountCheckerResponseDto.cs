/*
 * A root response that says whether a Facebook id has an account, as elements 1 and 2, with a
 * three-slot type table that is all null.
 */
using com.selrilio.clos;
using System;

namespace wordox.model.dto
{
    [ClosRootElement(1928146864u)]
    public class FacebookAccountCheckerResponseDto : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string id;

        [ClosElement(2)]
        public bool hasAccount;

        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[3][];
        }
    }
}
