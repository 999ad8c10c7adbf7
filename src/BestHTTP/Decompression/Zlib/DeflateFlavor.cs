/*
 * Internal deflate variants in declared order Store, Fast, Slow, valued 0 to 2.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
