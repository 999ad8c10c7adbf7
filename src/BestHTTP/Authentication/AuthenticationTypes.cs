/*
 * Lists authentication schemes; Unknown comes first, so it is the zero default value.
 */
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,
        Basic,
        Digest
    }
}
