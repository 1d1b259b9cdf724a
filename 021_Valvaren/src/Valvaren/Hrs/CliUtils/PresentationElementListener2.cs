/*
 * Holds at most one native presentation-element sink and starts it listening on a viewport on
 * behalf of a managed target. StartListening creates the sink under a lock, stores the pointer,
 * then starts the sink. A second call while a sink is held throws. Dispose and the finalizer both
 * reach ReleaseEventHandler, which is given the held sink.
 */
using System;
using Valvaren.Hrs.DisplayProtocolSynchronizer;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class PresentationElementListener2 : IDisposable
    {
        /// <summary>
        /// Null until StartListening succeeds. Non-null means a sink already exists, so another
        /// start is refused.
        /// </summary>
        private unsafe PresentationElementSink* _eventHandler;

        ~PresentationElementListener2()
        {
            Dispose(false);
        }

        /// <summary>
        /// Calls ReleaseEventHandler whether or not disposing is true, so the finalizer path also
        /// hands the native sink over for release.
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

        private readonly object _lock = new object();

        public PresentationElementListener2()
        {
        }

        public unsafe void StartListening(IPresentationElementEvents target, SequenceViewport source)
        {
            lock (_lock)
            {
                // Only one sink per listener. A repeat start throws InvalidOperationException
                // instead of replacing the pointer that is already held.
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }
                PresentationElementSink* handler = NativeEventSinks.CreatePresentationElementSink();
                // The pointer is stored before the sink is started. If the start step throws, the
                // sink is still recorded for ReleaseEventHandler.
                _eventHandler = handler;
                NativeEventSinks.StartPresentationElementSink((PresentationElementSinkBase*)handler, target, source);
            }
        }
    }
}
