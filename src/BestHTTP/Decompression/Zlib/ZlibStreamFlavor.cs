/*
 * Three stream kinds with explicit, distinct values, so default(ZlibStreamFlavor), which is 0,
 * matches none of them.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor
    {
        ZLIB        = 1950,
        DEFLATE     = 1951,
        GZIP        = 1952
    }
}
