using System;
using UnityEngine;

namespace Org.BouncyCastle.Math.Field
{
    /// <summary>
    /// A field built over Subfield; its dimension is Degree times the subfield's dimension.
    /// </summary>
    public interface IExtensionField
        :	IFiniteField
    {
        /**
        * Returns the subfield of which this instance is an extension of.  
        */
        IFiniteField Subfield { get; }

        /**
        * Returns the degree of this extension.  
        */
        int Degree { get; }
    }
}
