/*
 * Block outcome codes numbered explicitly 0 to 3; NeedMore is the zero default.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore = 0,

        BlockDone = 1,

        FinishStarted = 2,

        FinishDone = 3,
    }
}
