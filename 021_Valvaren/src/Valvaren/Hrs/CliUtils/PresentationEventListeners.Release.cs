// The release halves of 021's event listeners: the native sink is unadvised from its source and
// freed, so the listener can start again.
using Valvaren.Hrs.DisplayProtocolSynchronizer;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class PresentationEventListener
    {
        /// <summary>
        /// Deletes the sink and clears _eventHandler under _lock, so code that takes the same lock
        /// never finds a sink pointer that has already been deleted.
        /// </summary>
        private unsafe void disconnect()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                // Cleared inside the lock: once the lock is released, the field no longer holds
                // the freed sink.
                _eventHandler = null;
            }
        }
    }

    internal partial class RepositoryEventListener
    {
        private unsafe void disconnect()
        {
            // This listener guards its handler with _dpRepositoryEventLock, not _lock; both the
            // delete and the clearing of _dpRepositoryEventHandler happen under it.
            lock (_dpRepositoryEventLock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_dpRepositoryEventHandler);
                _dpRepositoryEventHandler = null;
            }
        }
    }

    internal partial class LinkerExplicitEventListener
    {
        private unsafe void disconnect()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class PresentationElementListener
    {
        private unsafe void disconnect()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class PresentationElementListener2
    {
        /// <summary>
        /// Same release steps as the disconnect methods above; only the method name differs for
        /// this listener.
        /// </summary>
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class PresentationEventListener2
    {
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class UnmanagedEventListener
    {
        /// <summary>
        /// Callers must not rely on _eventHandler afterwards: it stays null until a new sink is
        /// stored.
        /// </summary>
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class ElementEventListener
    {
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class SelectionEventListener
    {
        /// <summary>
        /// Public here, so owners stop this listener directly; the sink is deleted and the field
        /// cleared in one locked step.
        /// </summary>
        public unsafe void StopListening()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class SequenceIdentifierEventListener
    {
        /// <summary>
        /// Mirrors SelectionEventListener.StopListening: delete under _lock, then null the field
        /// before the lock is left.
        /// </summary>
        public unsafe void StopListening()
        {
            lock (_lock)
            {
                DisplayProtocolSynchronizer.Module1.DeleteSink((ElementSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }


    internal partial class RepositoryEventListener
    {
        /// <summary>
        /// The public entry for stopping: it only forwards to disconnect, which holds
        /// _dpRepositoryEventLock while it deletes the sink.
        /// </summary>
        public void StopListening()
        {
            disconnect();
        }
    }
}
