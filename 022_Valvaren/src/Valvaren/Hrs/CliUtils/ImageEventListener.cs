/*
 * Attaches a native image events sink to an Image and its COM image handle, and releases that sink
 * when the listener is disposed or finalized.
 */
using System;
using System.Runtime.ExceptionServices;
using Valvaren.Hrs.DomainObjects;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
    internal unsafe partial class ImageEventListener : IDisposable
    {
        private CDOImageEventsSink3* _eventHandler;
        private readonly object _lock = new object();

        public void StartListening(Image target, ComImageHandle source)
        {
            lock (_lock)
            {
                // A listener handles one subscription at a time, so calling StartListening again
                // while a sink is held throws.
                if (_eventHandler != null) throw new InvalidOperationException();
                CDOImageEventsSink3* handler = DomainObjects.NativeMethods.GetCDOImageEventsSink3Instance();
                _eventHandler = handler;
                DomainObjects.NativeMethods.StartListeningForEvents((EventSinkNative*)handler, target, source);
            }
        }

        /// <summary>
        /// Calls ReleaseEventHandler on both the Dispose path and the finalizer path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            ReleaseEventHandler();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ImageEventListener()
        {
            Dispose(false);
        }
    }
}
