using System;
using HRS;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// Each instance points to a native (mixed-mode) event sink that hooks the given target
    /// to the unmanaged presentation element event source.
    /// </summary>
    internal partial class PresentationEventListener
        : System.IDisposable
    {
        /// <summary>
        /// Native sink owned by this listener; it is null until StartListening and is released by
        /// disconnect.
        /// </summary>
        unsafe private Valvaren.Hrs.DisplayProtocolSynchronizer.NativeElementEventSinkEx* _eventHandler;

        readonly object _lock = new object();

        public PresentationEventListener() {}

        /// <summary>
        /// Hooks up the target to a new event sink handler on the given source.
        /// </summary>
        unsafe public void StartListening(Valvaren.Hrs.DisplayProtocolSynchronizer.IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            using (msclr.@lock l = new msclr.@lock(_lock))
            {
                if (_eventHandler != null)
                    throw new InvalidOperationException();

                _eventHandler = NativeMethods.CreateElementEventSinkEx();
                NativeMethods.InitializeElementEventsListener((NativeElementEventsListener*)_eventHandler, target, source);
            }
        }

        /// <summary>
        /// Both the dispose path and the finalizer path disconnect, so the native sink is released
        /// either way.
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

    /// <summary>
    /// Each instance points to a native (mixed-mode) event sink that hooks the given target
    /// to the unmanaged repository event source.
    /// </summary>
    internal partial class RepositoryEventListener
        : System.IDisposable
    {
        /// <summary>
        /// Native repository receiver owned by this listener; it stays null until StartListening.
        /// </summary>
        unsafe private Valvaren.Hrs.DisplayProtocolSynchronizer.CMcKDPRepositoryEventReceiver* _dpRepositoryEventHandler;
        readonly object _dpRepositoryEventLock = new object();

        public RepositoryEventListener() {}

        /// <summary>
        /// Hooks up the target to a new event sink handler on the given source.
        /// </summary>
        unsafe public void StartListening(Valvaren.Hrs.DisplayProtocolSynchronizer.IRepositoryEvents target, msclr.com.SequenceViewport source)
        {
            using (msclr.@lock l = new msclr.@lock(_dpRepositoryEventLock))
            {
                if (_dpRepositoryEventHandler != null)
                    throw new InvalidOperationException();

                _dpRepositoryEventHandler = NativeMethods.CreateRepositoryEventReceiver();
                NativeMethods.InitializeRepositoryListener((NativeRepositoryListener*)_dpRepositoryEventHandler, target, source);
            }
        }

        /// <summary>
        /// The native receiver is disconnected whether or not this is called from Dispose.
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

    /// <summary>
    /// Each instance points to a native (mixed-mode) event sink that hooks the given target
    /// to the unmanaged linker event source.
    /// </summary>
    internal partial class LinkerExplicitEventListener
        : System.IDisposable
    {
        unsafe private Valvaren.Hrs.DisplayProtocolSynchronizer.CMcKDPLinkerExplicitEventReceiver* _eventHandler;

        readonly object _lock = new object();

        public LinkerExplicitEventListener() { }

        /// <summary>
        /// Hooks up the target to a new event sink handler on the given source.
        /// </summary>
        public unsafe void StartListening(Valvaren.Hrs.DisplayProtocolSynchronizer.ILinkerExplicitEvents target, msclr.com.ComPointer source)
        {
            using (msclr.@lock l = new msclr.@lock(_lock))
            {
                if (_eventHandler != null)
                    throw new InvalidOperationException();

                _eventHandler = NativeMethods.CreateLinkerExplicitEventReceiver();
                NativeMethods.InitializeLinkerListener((NativeLinkerListener*)_eventHandler, target, source);
            }
        }

        /// <summary>
        /// The native receiver is disconnected on both the dispose and the finalize path.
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
