/*
 * Flush requests in declared order None through Finish, with None as zero default.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum FlushType
    {
        None,

        Partial,

        Sync,

        Full,

        Finish,
    }
}
