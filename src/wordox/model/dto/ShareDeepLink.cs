/*
 * Holds deep-link sharing data: two URLs, Android and iOS invite tokens, a redirect and a list of
 * per-locale ShareDeepLinkMessage texts.
 */
using System;
using System.Collections.Generic;
using com.selrilio.clos;

namespace wordox.model.dto
{
    [ClosRootElement(1347379173)]
    public class ShareDeepLink : ClosObfuscationHelper
    {
        [ClosElement(1)]
        public string url;
        [ClosElement(2)]
        public string deepLinkUrl;
        [ClosElement(3)]
        public string androidInviteToken;
        [ClosElement(4)]
        public string iosInviteToken;
        [ClosElement(5)]
        public string redirect;
        [ClosElement(6), ClosPossibleTypes(typeof(ShareDeepLinkMessage))]
        public List<ShareDeepLinkMessage> deepLinkMessages;

        /// <summary>
        /// Seven slots cover elements 1–6; only slot 6 is set, naming ShareDeepLinkMessage as the
        /// item type of deepLinkMessages.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null, null, null, null, null, null,
                new Type[] { typeof(ShareDeepLinkMessage) }
            };
        }
    }
}
