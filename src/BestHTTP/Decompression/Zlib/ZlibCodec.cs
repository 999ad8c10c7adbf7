namespace BestHTTP.Decompression.Zlib
{
}
