using System;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// Each instance points to a native (mixed-mode) event sink that hooks the given target
    /// to the unmanaged presentation element event source.
    /// </summary>
    internal partial class PresentationElementListener
        : System.IDisposable
    {
        /// <summary>
        /// Native element sink owned by this listener; it is null until StartListening.
        /// </summary>
        unsafe private Valvaren.Hrs.DisplayProtocolSynchronizer.NativeElementEventSink* _eventHandler;

        readonly object _lock = new object();

        public PresentationElementListener() {}

        /// <summary>
        /// Hooks up the target to a new event sink handler on the given source.
        /// </summary>
        unsafe public void StartListening(Valvaren.Hrs.DisplayProtocolSynchronizer.IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            using (msclr.@lock l = new msclr.@lock(_lock))
            {
                if (_eventHandler != null)
                    throw new InvalidOperationException();

                _eventHandler = NativeMethods.CreateElementEventSink();
                NativeMethods.InitializeElementListener((NativeElementListener*)_eventHandler, target, source);
            }
        }

        /// <summary>
        /// Disconnects the native sink on both the dispose and the finalize path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                disconnect();
                return;
            }

            disconnect();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
