using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
    /// <summary>
    /// Every extension present appears in exactly one of the critical or non-critical OID sets. A
    /// caller that meets a critical extension it cannot process should reject the whole structure,
    /// not ignore it.
    /// </summary>
    public interface IX509Extension
    {
        /**
        * Returns a set of extension OIDs that are critical.
        *
        * @return set of critical extension OIDs
        */
        ISet GetCriticalExtensionOids();

        /**
        * Returns a set of extension OIDs that are not critical.
        *
        * @return non-critical extension OIDs
        */
        ISet GetNonCriticalExtensionOids();

        /**
        * Get the value of a given extension.
        *
        * @param oid the object identifier associated with the value.
        * @return the extension value as an Asn1OctetString, null if the extension is not present.
        */
        [Obsolete("Use version taking a DerObjectIdentifier instead")]
        Asn1OctetString GetExtensionValue(string oid);

        /**
        * Get the value of a given extension.
        *
        * @param oid the object identifier associated with the value.
        * @return the extension value as an Asn1OctetString, null if the extension is not present.
        */
        Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
    }
}
