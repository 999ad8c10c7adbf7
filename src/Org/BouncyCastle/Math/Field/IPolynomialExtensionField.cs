/*
 * An extension field that also exposes the minimal polynomial that defines it.
 */
using System;
using UnityEngine;

namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomialExtensionField
        : IExtensionField
    {
        IPolynomial MinimalPolynomial
        {
            get;
        }
    }
}
