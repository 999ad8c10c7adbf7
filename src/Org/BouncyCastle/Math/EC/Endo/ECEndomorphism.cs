using System;

namespace Org.BouncyCastle.Math.EC.Endo
{
    /// <remarks>An endomorphism on an elliptic curve.</remarks>
    public interface ECEndomorphism
    {
        /// <summary>
        /// return a mapping function to convert a point p into another ECPoint using the endomorphism
        /// </summary>
        ECPointMap PointMap { get; }

        /// <summary>
        /// return a flag to indicate that the mapping function is more efficient
        /// </summary>
        bool HasEfficientPointMap { get; }
    }
}
