/*
 * Creates a native sequence-identifier event receiver through NativeMethods and starts its sink
 * with the given ISequenceIdentifierEvents target and identifier, keeping the receiver pointer in
 * one lock-guarded field. Explicit Dispose and finalization both end in StopListening.
 */
using System;
using Valvaren.Hrs.DisplayProtocolSynchronizer;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class SequenceIdentifierEventListener : IDisposable
    {
        private unsafe CSequenceIdentifierEventReceiver* _eventHandler;
        private readonly object _lock = new object();

        public SequenceIdentifierEventListener()
        {
        }

        public unsafe void StartListening(ISequenceIdentifierEvents target, SequenceIdentifierPtr source)
        {
            lock (_lock)
            {
                // Starting twice throws InvalidOperationException, so the first receiver pointer
                // is never overwritten.
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }

                CSequenceIdentifierEventReceiver* eventHandler = NativeMethods.CreateSequenceIdentifierEventReceiver();
                _eventHandler = eventHandler;
                NativeMethods.StartSequenceIdentifierEventSink((SequenceIdentifierEventSink*)eventHandler, target, source);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            StopListening();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~SequenceIdentifierEventListener()
        {
            // The finalizer path also reaches StopListening, because Dispose ignores its flag.
            Dispose(false);
        }
    }
}
