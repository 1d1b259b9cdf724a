using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A timer that reliably raises an event back to the main thread at given intervals.
    /// </summary>
    public interface ITimer : IDisposable
    {
        /// <summary>
        /// Time between Tick events; changing it while Running may restart the timing.
        /// </summary>
        TimeSpan Interval { get; set; }

        bool Running { get; }

        void Start();
        void Stop();

        /// <summary>
        /// Raised on the main thread, so handlers can touch UI objects without dispatching.
        /// </summary>
        event EventHandler Tick;
    }
}
