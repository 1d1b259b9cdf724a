/*
 * Keeps one native presentation-event sink per instance and connects it to a viewport and a
 * managed event target. StartListening creates the sink under _lock, records it, and then starts
 * it. Calling it again while a sink is held throws. Both Dispose and the finalizer go through
 * Dispose(bool) to ReleaseEventHandler.
 */
using System;
using Valvaren.Hrs.DisplayProtocolSynchronizer;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class PresentationEventListener2 : IDisposable
    {
        /// <summary>
        /// Null means no sink has been created yet. StartListening checks this under _lock before
        /// creating one.
        /// </summary>
        private unsafe PresentationEventSink* _eventHandler;
        private readonly object _lock = new object();

        public PresentationEventListener2()
        {
        }

        ~PresentationEventListener2()
        {
            Dispose(false);
        }

        /// <summary>
        /// Does not look at disposing. ReleaseEventHandler runs on both the explicit and the
        /// finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ReleaseEventHandler();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public unsafe void StartListening(IPresentationElementEvents target, SequenceViewport source)
        {
            lock (_lock)
            {
                // Refuses a second start, so the existing native sink is never overwritten.
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }
                PresentationEventSink* handler = NativeEventSinks.CreatePresentationEventSink();
                // The sink is stored before the start call, so a failure while starting still
                // leaves it reachable for release.
                _eventHandler = handler;
                NativeEventSinks.StartPresentationEventSink((PresentationEventSinkBase*)handler, target, source);
            }
        }
    }
}
