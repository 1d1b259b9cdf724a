/*
 * Keeps at most one native event handler per instance. StartListening creates the handler through
 * the synchronizer module, records the pointer under a lock, and then passes it with the managed
 * target and the native viewport source to the module. Both Dispose paths release the handler.
 */
using System;
using System.Runtime.ExceptionServices;
using HRS;
using Valvaren.Hrs.DisplayProtocolSynchronizer;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class UnmanagedEventListener : IDisposable
    {
        private unsafe NativeEventHandler* _eventHandler;
        private readonly object _lock = new object();

        public UnmanagedEventListener()
        {
        }

        public unsafe void StartListening(IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            lock (this._lock)
            {
                // A second StartListening call while a handler is held throws, so one listener
                // never binds two handlers.
                if (this._eventHandler != null)
                {
                    throw new InvalidOperationException();
                }
                NativeEventHandler* eventHandler = DisplayProtocolSynchronizer.Module1.apv();
                // The pointer is recorded before the hand-off call, so it is already on record if
                // that call throws.
                this._eventHandler = eventHandler;
                DisplayProtocolSynchronizer.Module1.apw((NativeEventSink*)eventHandler, target, source);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseEventHandler();
                return;
            }
            // The finalizer path releases the native handler too, because it is unmanaged memory.
            this.ReleaseEventHandler();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
