using System;
using UnityEngine;

namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomial
    {
        /// <summary>
        /// Highest exponent present, e.g. x^5 + x^2 + 1 has degree 5 and exponents [0, 2, 5].
        /// </summary>
        int Degree{ get; }

        /// <summary>
        /// Returns the exponents with non-zero coefficients.
        /// </summary>
        /// <returns>An array of the exponents of the non-zero coefficients in ascending order.</returns>
        int[] GetExponentsPresent();
    }
}
