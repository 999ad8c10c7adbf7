using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Implementors should call the Heartbeats.Subscribe(this) in their constructor to receive the heartbeat calls.
    /// </summary>
    public interface IHeartbeat
    {
        /// <summary>
        /// HeartbeatManager will call this method if this instance is subscribed to its heartbeats.
        /// </summary>
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
