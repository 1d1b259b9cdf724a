using System;
using System.Runtime.ExceptionServices;
using Valvaren.Hrs.DisplayProtocolSynchronizer;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// Connects a presentation element event target to a native element source.
    /// </summary>
    internal partial class ElementEventListener : IDisposable
    {
        /// <summary>
        /// Null until StartListening succeeds; a non-null value marks listening as started.
        /// </summary>
        private unsafe EventHandlerPointer* _eventHandler;

        private readonly object _lock = new object();

        public ElementEventListener()
        {
        }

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

        /// <summary>
        /// Starts forwarding the events of the source element to the target.
        /// Listening may only be started once.
        /// </summary>
        public unsafe void StartListening(IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            // The lock makes the check and the assignment one step, so two concurrent callers
            // cannot both create a handler.
            lock (_lock)
            {
                // Any second call throws, whatever the target or source.
                if (_eventHandler != null)
                {
                    throw new InvalidOperationException();
                }

                EventHandlerPointer* handler = DisplayProtocolSynchronizer.Module1.bfw();
                // The handler is stored before bfx runs, so if bfx throws the listener still
                // counts as started.
                _eventHandler = handler;
                DisplayProtocolSynchronizer.Module1.bfx((EventSinkPointer*)handler, target, source);
            }
        }
    }
}
