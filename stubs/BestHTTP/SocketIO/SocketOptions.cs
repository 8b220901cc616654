// Stand-in for Best HTTP's Socket.IO: a manager's connection options.
using System;

namespace BestHTTP.SocketIO
{
    public class SocketOptions
    {
        public SocketOptions()
        {
            Reconnection = true;
            Timeout = TimeSpan.FromSeconds(20);
        }

        /// <summary>
        /// Whether a failed connection is tried again.
        /// </summary>
        public bool Reconnection { get; set; }

        /// <summary>
        /// How long connecting may take before the manager reports TimedOut.
        /// </summary>
        public TimeSpan Timeout { get; set; }
    }
}
