#region Using Directives

using System;
using System.ComponentModel;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.ViewControl;

#endregion

namespace Valvaren.Hrs.Common.ViewControl
{
    /// <summary>
    ///   Implementation of view control that maintains current view presentation and standard size type state,
    ///   broadcasting messages when new instances become available and current is removed.
    /// </summary>
    public class ViewPresentationAndSizeAndVisibility : ViewPresentationAndSize
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of ViewPresentationAndSizeAndVisibility. 
        /// </summary>
        /// <param name="uncachedIsVisibleState">Unchached state indicates whether the view containing this instance is visible.</param>
        /// <param name="monitorPixelsPerMM">Cached read-only state providing the current number of pixels per mm of the monitor (horizontal and vertical may differ).</param>
        /// <param name="createMessageSource">Factory method to create the message source to be used for view messages.</param>
        public ViewPresentationAndSizeAndVisibility(IReadOnlyState<bool> uncachedIsVisibleState, IInvalidatingReadOnlyState<double> monitorPixelsPerMM, Func<MessageSource> createMessageSource) : base(monitorPixelsPerMM)
        {
            // Both arguments are null-checked before any listener is attached, so a failed
            // construction never leaves a subscription behind.
            _uncachedIsVisibleState = PreconditionHelper.CheckNotNull(uncachedIsVisibleState, "uncachedIsVisibleState");
            _createMessageSource = PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");

            _uncachedIsVisibleState = uncachedIsVisibleState;
            // The view starts as not shown, so the first change to presented and visible
            // broadcasts a ViewShownMessage.
            _isShown = new PrimaryState<bool>(false);

            // The handler is kept in a field so that Dispose can remove the exact delegate that
            // was registered.
            _isVisibleHandler = UncachedContextIsVisibleChanged;

            // A weak listener lets the visibility state be collected without this instance keeping
            // it alive.
            WeakPropertyChangedListeners.AddListener(_uncachedIsVisibleState, _isVisibleHandler);
        }

        /// <summary>
        ///   Creates the instance for a view: its visibility is read from the uncached view context,
        ///   its monitor pixels per mm from the display area of the cached one.
        /// </summary>
        public static ViewPresentationAndSizeAndVisibility Create(Valvaren.Hrs.PresentationModel.IViewContext uncachedViewContext,
            Valvaren.Hrs.PresentationModel.IViewContext cachedViewContext, Func<MessageSource> createMessageSource)
        {
            PreconditionHelper.CheckNotNull(uncachedViewContext, "uncachedViewContext");
            PreconditionHelper.CheckNotNull(cachedViewContext, "cachedViewContext");

            return new ViewPresentationAndSizeAndVisibility(uncachedViewContext.IsVisible,
                Cache.StateAdapters.PixelsPerMMFromDisplayAreaMonitorInformation(cachedViewContext), createMessageSource);
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   The current view presentation.
        ///   Setting to null broadcasts a ViewHiddenMessage if the view was shown.
        ///   Setting to a non-null value broadcasts a ViewShownMessage if the view is visible.
        /// </summary>
        public override IViewPresentation ViewPresentation
        {
            get { return base.ViewPresentation; }
            set
            {
                // The hidden check runs before the base value is cleared, so a ViewHiddenMessage
                // goes out while the old presentation is still current.
                if (value == null)
                {
                    BroadcastViewVisibilityMessages(false, _uncachedIsVisibleState.Value);
                }
                base.ViewPresentation = value;
                // The shown check runs after the base value is stored, so listeners of
                // ViewShownMessage see the new presentation.
                if (value != null)
                {
                    BroadcastViewVisibilityMessages(true, _uncachedIsVisibleState.Value);
                }
            }
        }

        /// <summary>
        ///   State indicating whether the view is currently presented and visible.
        /// </summary>
        public IReadOnlyState<bool> IsShownState
        {
            get { return _isShown; }
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls remove the listener only once, but the base Dispose still
            // runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    WeakPropertyChangedListeners.RemoveListener(_uncachedIsVisibleState, _isVisibleHandler);
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Derived classes can override this to change when shown or hidden is reported;
        /// SetViewShown does the actual change and broadcast.
        /// </summary>
        protected virtual void OnViewShownChange(bool value)
        {
            SetViewShown(value);
        }

        protected void SetViewShown(bool value)
        {
            bool wasShown = _isShown.Value;
            // Messages go out only on a real transition, so setting the same value twice
            // broadcasts nothing.
            if (wasShown != value)
            {
                // The state is updated before the broadcast, so a receiver that reads IsShownState
                // sees the new value.
                _isShown.Value = value;
                if (_isShown.Value)
                {
                    MessageBroadcaster.Instance.Broadcast(new ViewShownMessage(CreateMessageSource()));
                }
                else
                {
                    MessageBroadcaster.Instance.Broadcast(new ViewHiddenMessage(CreateMessageSource()));
                }
            }
        }

        protected MessageSource CreateMessageSource()
        {
            return _createMessageSource();
        }

        /// <summary>
        /// This is computed from the live visibility and presentation, so it can differ from
        /// IsShownState while a transition is being handled.
        /// </summary>
        protected bool IsShown
        {
            get { return _uncachedIsVisibleState.Value && (ViewPresentation != null); }
        }

        #endregion

        #region Private Methods

        private void UncachedContextIsVisibleChanged(object sender, PropertyChangedEventArgs args)
        {
            // Any change in visibility re-evaluates shown as presented and visible; SetViewShown
            // ignores changes that do not alter the result.
            BroadcastViewVisibilityMessages(ViewPresentation != null, _uncachedIsVisibleState.Value);
        }

        private void BroadcastViewVisibilityMessages(bool currentlyPresented, bool currentlyVisible)
        {
            OnViewShownChange(currentlyPresented && currentlyVisible);
        }

        #endregion

        #region Fields

        private readonly Func<MessageSource> _createMessageSource;
        private readonly IReadOnlyState<bool> _uncachedIsVisibleState;
        private readonly IPrimaryState<bool> _isShown;
        
        private readonly EventHandler<PropertyChangedEventArgs> _isVisibleHandler;
        private bool _disposed;
        
        #endregion
    }
}
