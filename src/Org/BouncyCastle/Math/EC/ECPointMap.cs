using System;

namespace Org.BouncyCastle.Math.EC
{
    /// <remarks>Interface for mappings on elliptic curve points.</remarks>
    public interface ECPointMap
    {
        /// <summary>
        /// Map the ECPoint.
        /// </summary>
        /// <param name="p">The ECPoint to be mapped.</param>
        /// <returns>The mapped ECPoint.</returns>
        ECPoint Map(ECPoint p);
    }
}
