/*
 * Keeps one native image-events sink for this listener. StartListening creates it under _lock and
 * wires it to the thumbnail provider target and the COM image source. Explicit Dispose and the
 * finalizer both pass teardown to StopListening, and only explicit Dispose suppresses
 * finalization.
 */
using System;
using System.Runtime.ExceptionServices;
using Valvaren.Hrs.DomainObjects;
using msclr.com;

namespace Valvaren.Hrs.CliUtils
{
    internal partial class ImageEventListener2 : IDisposable
    {
        private unsafe CDOImageEventsSink* _eventHandler;
        private readonly object _lock = new object();

        public ImageEventListener2()
        {
        }

        ~ImageEventListener2()
        {
            Dispose(false);
        }

        public unsafe void StartListening(ImageThumbnailProvider target, ComImageHandle source)
        {
            lock (_lock)
            {
                // A second StartListening while a sink is held throws, so the stored sink pointer
                // is never overwritten.
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }
                CDOImageEventsSink* sink = DomainObjects.NativeMethods.AllocateImageEventsSink();
                // The pointer is stored before initialization, so it stays recorded even if
                // InitializeImageEventsSink throws.
                _eventHandler = sink;
                DomainObjects.NativeMethods.InitializeImageEventsSink(sink, target, source);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            StopListening();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
