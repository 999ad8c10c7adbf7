/*
 * Callback signature that receives the ConnectionBase being recycled and returns nothing.
 */
namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
