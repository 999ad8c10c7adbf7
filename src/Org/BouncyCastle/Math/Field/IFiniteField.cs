using System;
using UnityEngine;

namespace Org.BouncyCastle.Math.Field
{
    public interface IFiniteField
    {
        /// <summary>
        /// Returns the characteristic of this field, i.e. the least integer <c>c</c>
        /// such that <c>c * 1 = 0</c>, where <c>c</c> times <c>1</c> means
        /// <c>1 + ... + 1</c> (<c>c</c> summands).
        /// </summary>
        BigInteger Characteristic{ get;}

        /// <summary>
		/// Return the dimension of this finite field, i.e. the least integer <c>n</c>
		/// such that there exists a basis for this field with <c>n</c> elements.
		/// </summary>
        int Dimension{ get;}
    }
}
