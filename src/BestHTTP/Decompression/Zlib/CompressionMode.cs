/*
 * Direction a zlib stream works in; Compress is the zero default value.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionMode
    {
        Compress,

        Decompress,
    }
}
