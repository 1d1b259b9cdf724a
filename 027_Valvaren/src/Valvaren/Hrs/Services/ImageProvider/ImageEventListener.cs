using System;
using System.Runtime.ExceptionServices;
using Valvaren.Hrs.Services.ImageProvider;

namespace Valvaren.Hrs.Services.ImageProvider
{
    internal unsafe partial class ImageEventListener : IDisposable
    {
        // Starts listening for image events for target, with source as its source.
        public void StartListening(Image target, msclr.com.ba source)
        {
            // The check and the advise run under one lock, so two callers cannot both advise the
            // same listener.
            lock (_lock)
            {
                // Only one advise per listener is allowed; a second start without a revoke throws.
                if (_eventHandler != null) throw new System.InvalidOperationException();

                // Advise host.
                _eventHandler = Module1.CreateEventHandler();
                Module1.AdviseEventHandler((NativeSinkBinding*)_eventHandler, target, source);
            }
        }

        // Cancels the advise, if it was not previously canceled.
        private void CleanUp()
        {
            // Clean-up.
            RevokeEventHandler();
        }

        #region IDisposable interface.

        // Dispose pattern implementation.
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
            else
            {
                // Both the dispose and finalizer paths revoke the advise, since the native sink
                // has to be released either way.
                CleanUp();
            }
        }

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize follows the revoke, so the finalizer is not left to run CleanUp a
            // second time.
            System.GC.SuppressFinalize(this);
        }

        #endregion

        private CDOImageEventsSink* _eventHandler;
        private readonly object _lock = new object();
    }
}
