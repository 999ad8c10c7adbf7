using System.IO;

namespace Org.BouncyCastle.Utilities.Encoders
{
    /// <remarks>Encode and decode byte arrays (typically from binary to 7-bit ASCII encodings).</remarks>
    public interface IEncoder
    {
        /// <returns>The number of bytes produced.</returns>
        int Encode(
            byte[]		data,
            int			off,
            int			length,
            Stream		outStream);

        /// <returns>The number of bytes produced.</returns>
        int Decode(
            byte[]		data,
            int			off,
            int			length,
            Stream		outStream);

        /// <returns>The number of bytes produced.</returns>
        int DecodeString(
            string		data,
            Stream		outStream);
    }
}
