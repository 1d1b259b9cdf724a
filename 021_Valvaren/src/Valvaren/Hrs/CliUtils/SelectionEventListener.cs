/*
 * Creates a native selection event receiver through NativeMethods and starts its sink with the
 * given ISelectionEvents target and selection control, keeping the receiver pointer in one
 * lock-guarded field. Dispose and the finalizer both run StopListening.
 */
using System;
using Valvaren.Hrs.DisplayProtocolSynchronizer;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class SelectionEventListener : IDisposable
    {
        private unsafe CSelectionEventReceiver* _eventHandler;
        private readonly object _lock = new object();

        public SelectionEventListener()
        {
        }

        public unsafe void StartListening(ISelectionEvents target, SelectionControlPtr source)
        {
            lock (_lock)
            {
                // A listener that has already started refuses a second start with
                // InvalidOperationException instead of overwriting the stored receiver pointer.
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }

                CSelectionEventReceiver* eventHandler = NativeMethods.CreateSelectionEventReceiver();
                _eventHandler = eventHandler;
                NativeMethods.StartSelectionEventSink((SelectionEventSink*)eventHandler, target, source);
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

        ~SelectionEventListener()
        {
            Dispose(false);
        }
    }
}
