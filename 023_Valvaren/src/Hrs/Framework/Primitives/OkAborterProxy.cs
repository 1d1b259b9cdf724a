using System;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Primitives
{
    /// <summary>
    /// An implementation of the <see cref="IAborter"/> interface that delegates acutal abortion logic to an <see cref="Ok.Rendering.IAborter"/>.
    /// </summary>
    internal class OkAborterProxy : IAborter, IDisposable
    {
        #region Fields

        /// <summary>
        /// Owned by this proxy: Dispose(true) disposes it when it implements IDisposable, even if
        /// it was passed in through the constructor.
        /// </summary>
        private Ok.Rendering.IAborter _okAborter;

        /// <summary>
        /// Set once by Dispose(bool), so later calls from Dispose or the finalizer do nothing.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OkAborterProxy"/> class with <see cref="Ok.Rendering.Aborter"/> is the underlying abortion logic.
        /// </summary>
        public OkAborterProxy()
        {
            _okAborter = new Aborter();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OkAborterProxy"/> class with a specified aborter as the underlying abortion logic.
        /// </summary>
        /// <param name="aborter">The specified aborter.</param>
        public OkAborterProxy(Ok.Rendering.IAborter aborter)
        {
            _okAborter = aborter;
        }

        /// <summary>
        /// Releases the resources held by an instance of the <see cref="OkAborterProxy"/> class.
        /// </summary>
        ~OkAborterProxy()
        {
            // The finalizer passes false so that the underlying aborter, a managed object, is not
            // touched during finalization.
            Dispose(false);
        }

        #endregion

        #region Interface Implementations

        #region IAborter

        /// <summary>
        /// Tells the aborter to abort its current work.
        /// </summary>
        public void Abort()
        {
            // The underlying aborter changes state before the event fires, so handlers that read
            // HasAborted see the new state. The event is raised on every call, even if the aborter
            // had already aborted.
            _okAborter.Abort();
            OnAbortedChanged();
        }

        /// <summary>
        /// Event raised when the aborter's abort state changes.
        /// </summary>
        public event EventHandler AbortedChanged;

        /// <summary>
        /// Tells the aborter to reset its abort state.
        /// </summary>
        public void Reset()
        {
            // As with Abort, the reset happens first and the event follows, whether or not the
            // state actually changed.
            _okAborter.Reset();
            OnAbortedChanged();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the resources held by an instance of the <see cref="OkAborterProxy"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Managed cleanup has already run, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes the underlying abortion logic.
        /// </summary>
        /// <param name="disposing">Indicates whether this method is called from the Dispose of the Finalize method. True calls the Dispose method from the Dispose of the underlying abortion logic.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only a disposable aborter is disposed and released; a non-disposable one
                    // stays referenced.
                    var disposable = _okAborter as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                        _okAborter = null;
                    }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Raises the <see cref="AbortedChanged"/> event.
        /// </summary>
        protected virtual void OnAbortedChanged()
        {
            EventHelper.RaiseEvent(AbortedChanged, this, EventArgs.Empty);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the aborter has aborted its work.
        /// </summary>
        public bool HasAborted
        {
            get { return _okAborter.HasAborted(); }
        }

        /// <summary>
        /// Returns the time left until the aborter aborts its work.
        /// </summary>
        public long TimeLeft
        {
            get { return _okAborter.TimeLeft(); }
        }

        #endregion
    }
}
