using System;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Extends the cursor used by the system to include support for the  
    /// WPF event representing the current image manipulation mode.
    /// </summary>
    public class ImageManipulationCursorOverride : IDisposable
    {
        private Reference<IContextApplication> _contextApplication;        
        private bool _disposed;
        private readonly ICursorManager _cursorManager;
        private readonly EventHandler<System.ComponentModel.PropertyChangedEventArgs> _handler;
        private bool _pushedCursor;

        private readonly WeakPropertyChangedEventListeners _propertyChangedListeners = new WeakPropertyChangedEventListeners();

        /// <summary>
        /// Construct the instance.
        /// </summary>
        /// <param name="contextApplication"></param>
        /// <param name="cursorManager">The mechanism by which the cursors are applied is unknown
        /// to this instance.</param>
        public ImageManipulationCursorOverride(IContextApplication contextApplication, ICursorManager cursorManager)
        {
            Tools.PreconditionHelper.CheckNotNull(contextApplication, "contextApplication");
            Tools.PreconditionHelper.CheckNotNull(cursorManager, "cursorManager");

            _contextApplication = new Reference<IContextApplication>(contextApplication);
            _cursorManager = cursorManager;
            // The handler is kept in a field so the same delegate instance can be handed to
            // RemoveListener in Dispose; a fresh lambda there would not match the one added here.
            _handler = (s, e) => this.AlignImageManipulationCursor();

            _propertyChangedListeners.AddListener(contextApplication.ImageManipulationCursor, _handler);

            // The listener only fires on later changes, so the current cursor is applied once here
            // at construction.
            Reinitialize();
        }

        /// <summary>
        /// The finalizer passes false, so it only marks the instance disposed and never touches the
        /// context or the listener.
        /// </summary>
        ~ImageManipulationCursorOverride()
        {
            Dispose(false);
        }

        public void Reinitialize()
        {
            AlignImageManipulationCursor();
        }

        /// <summary>
        /// Remove any modifications to cursors that this instance has placed in
        /// the system during it's lifetime. This method does not invalidate
        /// this instance, it will reapply when the contextApplication parameter's ImageManipulationCursor
        /// changes.
        /// </summary>
        public void Reset()
        {
            // The flag limits this instance to one pop per push it made, so it never pops an
            // override cursor that some other component pushed.
            if (_pushedCursor)
            {
                _cursorManager.PopOverrideCursor();
                _pushedCursor = false;
            }
        }

        /// <summary>
        /// Stop listening for changes of the image manipulation cursor.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reset runs before any push, so this instance holds at most one override at a time. A
        /// change to a null cursor leaves none pushed.
        /// </summary>
        private void AlignImageManipulationCursor()
        {
            // First, remove any current modifications that match the image manipulation cursor.
            Reset();

            // Apply the image manipulation cursor if one is available.
            var context = _contextApplication.RefersTo;
            if (context != null && context.ImageManipulationCursor.Value != null)
            {
                // Push the cursor only.
                _cursorManager.PushOverrideCursor(context.ImageManipulationCursor.Value);
                _pushedCursor = true;
            }
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The contextApplication that this watches is guaranteed to outlive this object
                // because this onject wil not be the last consumer of the context application.
                // There is no guarantee that ContextApplication will not be gc'ed while this object
                // is alive but unreachable because this object does not hold a strong reference
                // to the contextApplication.
                if (disposing)
                {
                    // RefersTo can be null once the context has been collected; then there is no
                    // listener left to remove.
                    IContextApplication context = _contextApplication.RefersTo;
                    if (context != null)
                    {
                        _propertyChangedListeners.RemoveListener(context.ImageManipulationCursor, _handler);
                    }
                }

                // We leave the cursors as is, currently.

                _disposed = true;
            }
        }
    }
}
