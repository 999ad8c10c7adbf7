/*
 * Members a protocol object exposes: a closed flag and an event handling call.
 */
namespace BestHTTP
{
    public interface IProtocol
    {
        bool IsClosed { get; }

        void HandleEvents();
    }
}
