/*
 * Writes any object to a BinaryWriter.
 */
using UnityEngine;
using System.IO;

namespace com.selrilio.core.io
{
    public interface Serializer
    {
        void serialize(object value, BinaryWriter dout);
    }
}
