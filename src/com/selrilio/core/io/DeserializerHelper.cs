/*
 * Wraps a byte array in a read-only MemoryStream and a BinaryReader, and lets the given
 * deserializer read a T from it.
 */
using System.IO;

namespace com.selrilio.core.io {

    public class DeserializerHelper {

        public static T deserialize<T>(Deserializer deserializer, byte[] byteArray) {
            return deserializer.deserialize<T>(
                new BinaryReader(
                    new MemoryStream(byteArray, false)));
        }

    }

}
