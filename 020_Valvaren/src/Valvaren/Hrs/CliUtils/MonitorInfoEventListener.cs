/*
 * Owns one native monitor info event sink that connects an HrsConfiguration target to a
 * MonitorInfoEventSource. StartListening creates the sink under a lock, and Dispose releases it
 * through ReleaseEventHandler.
 */
using System;
using System.Runtime.ExceptionServices;

namespace Valvaren.Hrs.CliUtils
{
    // wrapper class to handle native monitor info event sinks
    internal partial class MonitorInfoEventListener : IDisposable
    {
        /// <summary>
        /// Once this is non-null, a second StartListening call throws InvalidOperationException
        /// instead of creating another sink.
        /// </summary>
        private unsafe Valvaren.Hrs.Configuration.CMonitorInfoEventsSink* _eventHandler;  // native pointer type
        private readonly object _lock = new object();

        public unsafe void StartListening(Valvaren.Hrs.Configuration.HrsConfiguration target, msclr.com.MonitorInfoEventSource source)
        {
            lock (_lock)
            {
                // Testing and setting the pointer under the same lock keeps concurrent callers
                // from creating two sinks.
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }
                // Allocation and construction are separate steps: the sink is allocated and
                // stored, then Construct receives it, cast to MonitorInfoEventSinkHandle*, with
                // the target and source.
                Valvaren.Hrs.Configuration.CMonitorInfoEventsSink* handler = MonitorInfoEventSinkHandle.Allocate();
                _eventHandler = handler;
                MonitorInfoEventSinkHandle.Construct((MonitorInfoEventSinkHandle*)handler, target, source);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Release happens the same way whether or not disposing is true.
            ReleaseEventHandler();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
