/*
 * Gives overlays an inert default behavior that subclasses override piece by piece. Every input
 * handler returns null feedback or false, and both cache computations produce an empty draw-list
 * collection and report success. The base cache compares results with
 * ImmutableCollectionExistenceEqualityComparer. Protected helpers let subclasses drive the cursor,
 * create message sources and relay property-change notifications. Dispose releases the relay only
 * on its first call.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Util;

namespace Valvaren.Hrs.Framework.Control
{
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Not an error.")]
    public abstract class OverlayBase : DerivedStateCache<ImmutableCollection<IDrawList>>, IOverlay
    {
        /// <summary>
        /// Backing store for <see cref="MessageSourceCreator"/>.
        /// </summary>
        private Func<MessageSource> _messageSourceCreator;

        /// <summary>
        /// Intended to insulate the extension from the underlying implementation for raising
        /// <see cref="INotifyPropertyChanged.PropertyChanged"/> events.
        /// </summary>
        private readonly StateChangeMessageRelay _stateChangeMessageRelay = new StateChangeMessageRelay();

        /// <summary>
        /// Backing store for <see cref="Dispose()"/> method.
        /// </summary>
        private bool _disposed;
        //
        // Constructors.
        //
        protected OverlayBase() : base(ImmutableCollectionExistenceEqualityComparer<IDrawList>.Instance) { }

        //
        // Public properties.
        //
        /// <inheritdoc/>
        public abstract IReadOnlyState<IntegerSize2> ViewSize { get; [UsedImplicitly] set; }

        /// <summary>
        /// Returns null unless a subclass overrides it to expose its tools.
        /// </summary>
        public virtual IList<Tool> Tools => null;

        /// <summary>
        /// May stay null, in which case the cursor helpers below do nothing.
        /// </summary>
        public virtual ICursorManager CursorManager { get; [UsedImplicitly] set; }

        /// <summary>
        /// Only subclasses can change the mode; outside code can only read it.
        /// </summary>
        public DrawMode DrawMode { get; protected set; }

        /// <summary>
        /// Must be assigned before CreateMessageSource is called, since that method invokes the
        /// delegate without a null check.
        /// </summary>
        public Func<MessageSource> MessageSourceCreator
        {
            get { return _messageSourceCreator; }
            [UsedImplicitly]
            set { _messageSourceCreator = value; }
        }

        //
        // Public methods.
        //
        /// <inheritdoc/>
        public virtual bool OnTestImperativeEvent(Tool tool)
        {
            // This default implementation indicates that we do not implement
            // imperative events and that this overlay is not affected by
            // IImperativeEvent.
            return false;
        }

        /// <inheritdoc/>
        public virtual Feedback OnImperativeEvent(Tool tool) => null;

        /// <inheritdoc/>
        public virtual Feedback OnMouseEvent(Tool tool, InputEvent inputEvent) => null;

        /// <inheritdoc/>
        public virtual Feedback OnKeyEvent(InputEvent inputEvent) => null;

        public virtual void OnLostFocus(FocusTypes typeOfFocusLost) { }

        public virtual Feedback OnHitTest(Tool tool, InputEvent inputEvent) => null;

        /// <summary>
        /// Cleans up through Dispose(true), then suppresses finalization so a subclass finalizer
        /// does not repeat the cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With valid inputs, the result is always empty and success is always reported, so the
        /// overlay draws nothing until a subclass overrides this.
        /// </summary>
        protected override bool TryDoComputation(
            IAborter aborter,
            Resolution resolution,
            bool freshStart,
            out ImmutableCollection<IDrawList> value)
        {
            value = ImmutableCollection<IDrawList>.Empty;
            return true;
        }

        /// <summary>
        /// Mirrors the valid-input case, so invalid inputs also yield an empty, successful result
        /// rather than a failure.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(
            IAborter aborter,
            Resolution resolution,
            bool freshStart,
            out ImmutableCollection<IDrawList> value)
        {
            value = ImmutableCollection<IDrawList>.Empty;
            return true;
        }

        /// <summary>
        /// Silently ignored when no cursor manager is set; HideCursor and ShowCursor follow the
        /// same rule.
        /// </summary>
        protected void SetCursor(string cursor)
        {
            if (CursorManager != null)
            {
                CursorManager.SetCursor(cursor);
            }
        }

        protected void HideCursor()
        {
            if (CursorManager != null)
            {
                CursorManager.HideCursor();
            }
        }

        protected void ShowCursor()
        {
            if (CursorManager != null)
            {
                CursorManager.ShowCursor();
            }
        }

        /// <summary>
        /// The listener registration is held by the relay, which Dispose(true) releases, so it
        /// lasts only as long as the overlay.
        /// </summary>
        protected void AcceptRelayInput(INotifyPropertyChanged input, Action listener)
        {
            _stateChangeMessageRelay.AcceptRelayInput(input, listener);
        }

        protected MessageSource CreateMessageSource()
        {
            // Throws NullReferenceException if MessageSourceCreator was never assigned.
            return _messageSourceCreator();
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only clean up managed and unmanaged resources if not already disposed.
            if (!_disposed)
            {
                // Clean up the managed resources.
                if (disposing)
                {
                    // The relay is disposed only on the explicit path, never from a finalizer.
                    _stateChangeMessageRelay.Dispose();
                }

                // Set on both paths, so any later call skips all cleanup.
                _disposed = true;
            }
        }
        //
        // Protected properties.
        //

        protected bool Valid
        {
            // Reports only whether the cache holds a value at DefaultResolution; the value itself
            // is discarded.
            get
            {
                ImmutableCollection<IDrawList> unused;
                return TryGetValueForResolution(DefaultResolution, out unused);
            }
        }
    }
}
