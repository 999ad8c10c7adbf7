/*
 * Gathers sharing configuration: lists of link, mail, SMS, Facebook and Twitter texts, a version
 * string and one ShareDeepLink. Each list's item type is named twice, once in ClosPossibleTypes
 * and once in the Type[][] table below, and both name the same type.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;

namespace wordox.model.dto
{
    [ClosRootElement(2153730306)]
    public class ShareSettings : ClosObfuscationHelper
    {
        [ClosElement(1), ClosPossibleTypes(typeof(ShareLink))]
        public List<ShareLink> links;
        [ClosElement(2), ClosPossibleTypes(typeof(ShareMail))]
        public List<ShareMail> mails;
        [ClosElement(3), ClosPossibleTypes(typeof(ShareSms))]
        public List<ShareSms> sms;
        [ClosElement(4), ClosPossibleTypes(typeof(ShareFacebook))]
        public List<ShareFacebook> facebook;
        [ClosElement(5)]
        public string version;
        [ClosElement(6), ClosPossibleTypes(typeof(ShareTwitter))]
        public List<ShareTwitter> twitter;
        [ClosElement(7)]
        public ShareDeepLink deepLink;

        /// <summary>
        /// Slot 5 (version) and slot 7 (deepLink) stay null: only list fields get entries, even
        /// when the field holds another Clos type.
        /// </summary>
        public Type[][] getObfuscatedFieldsInfo()
        {
            return new Type[][]
            {
                null,
                new Type[] { typeof(ShareLink) },
                new Type[] { typeof(ShareMail) },
                new Type[] { typeof(ShareSms) },
                new Type[] { typeof(ShareFacebook) },
                null,
                new Type[] { typeof(ShareTwitter) },
                null
            };
        }
    }
}
