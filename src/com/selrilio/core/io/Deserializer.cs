/*
 * Reads a value of the requested type T from a BinaryReader.
 */
using UnityEngine;
using System.IO;

namespace com.selrilio.core.io
{
    public interface Deserializer
    {
        T deserialize<T>(BinaryReader din);
    }
}
