// The release halves of 022's event listeners: the native sink is unadvised from its source and
// freed, so the listener can start again.
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class StudyEventListener
    {
        /// <summary>
        /// Deletes the native sink while holding _lock, then nulls the field, so the listener keeps
        /// no pointer to a freed sink.
        /// </summary>
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                DomainObjects.Module1.DeleteSink((DOEventsSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class ImageEventListener
    {
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                DomainObjects.Module1.DeleteSink((DOEventsSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class ImageEventListener2
    {
        /// <summary>
        /// Deletes and clears the sink in the same way as the release methods, but under the name
        /// StopListening.
        /// </summary>
        private unsafe void StopListening()
        {
            lock (_lock)
            {
                DomainObjects.Module1.DeleteSink((DOEventsSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class FrameOfReferenceEventsListener
    {
        /// <summary>
        /// Reached from Dispose(bool), so both Dispose and the finalizer end here. It takes the
        /// same _lock as StartListening, so a release cannot run while a sink is being installed
        /// and advised. Once the field is null, StartListening no longer throws and can install a
        /// new sink.
        /// </summary>
        private unsafe void ReleaseEventHandler()
        {
            lock (_lock)
            {
                DomainObjects.Module1.DeleteSink((DOEventsSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class ImageEventsListener
    {
        /// <summary>
        /// Takes the lock, deletes the sink and clears the field, as the release methods do.
        /// </summary>
        private unsafe void __sync_dtor()
        {
            lock (_lock)
            {
                DomainObjects.Module1.DeleteSink((DOEventsSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }

    internal partial class PatientEventsListener
    {
        private unsafe void __sync_dtor()
        {
            lock (_lock)
            {
                DomainObjects.Module1.DeleteSink((DOEventsSinkHeader*)_eventHandler);
                _eventHandler = null;
            }
        }
    }
}
