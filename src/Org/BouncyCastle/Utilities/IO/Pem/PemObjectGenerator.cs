/*
 * Contract for anything that can produce a PemObject when asked.
 */
using Org.BouncyCastle.Utilities.IO.Pem;
using UnityEngine;
namespace Org.BouncyCastle.Utilities.IO.Pem
{
    public interface PemObjectGenerator
    {
        PemObject Generate();
    }
}
