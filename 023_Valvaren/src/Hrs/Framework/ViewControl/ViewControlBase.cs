/*
 * Keeps an ordered stack of overlays, each keyed by a Guid, and routes tool, mouse and key input
 * to them from the top entry (last in the list) down to the bottom entry (index 0). It also tracks
 * which overlay holds full, highlight and keyboard focus. Inserting an overlay hands it the view
 * size, cursor manager and message source factory, and subscribes to its property changes; any
 * change marks that overlay dirty. Subclasses call DoOverlayUpdate to refresh the enabled
 * overlays, then DrawOverlays to push the dirty overlays' draw lists to the presentation, which
 * also clears the dirty set. A presentation reset marks every overlay dirty, and after disposal
 * the input methods log an error and return a neutral result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Valvaren.Framework.Presentation;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Text;
using Ok.Primitives;
using Ok.Tools;
using IAborter = Valvaren.Hrs.Framework.Primitives.IAborter;
using Resolution = Valvaren.Hrs.Framework.Primitives.Resolution;
using Render = Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.ViewControl
{
    public abstract class ViewControlBase<TViewContext> : IViewControl<TViewContext> where TViewContext : class, IViewContext
    {
        public abstract event PropertyChangedEventHandler PropertyChanged;

        public abstract event EventHandler Disposed;

        public abstract ITransformManager TransformManager { get; protected set; }

        public abstract ViewControlError ViewControlError { get; }

        protected abstract double MonitorPixelsPerMM { get; }

        /// <summary>
        /// Stores the single handler delegate so the same instance is later passed to both
        /// AddListener and RemoveListener. Subscribes to PresentationReset here; Dispose(true)
        /// removes that subscription.
        /// </summary>
        protected ViewControlBase(ViewPresentationAndSize viewPresentationAndSize, TViewContext uncachedViewContext, Func<MessageSource> createMessageSource)
        {
            _viewPresentationAndSizeAndVisibility = viewPresentationAndSize.CheckNotNull("viewPresentationAndSizeAndVisibility");
            _uncachedViewContext = uncachedViewContext.CheckNotNull("uncachedViewContext");
            _createMessageSource = createMessageSource.CheckNotNull("createMessageSource");
            _overlayHandler = OnOverlayPropertyChanged;

            _viewPresentationAndSizeAndVisibility.PresentationReset += OnViewPresentationReset;
        }

        /// <summary>
        /// Passes false, so only the disposed flag is set and no overlays or presentation objects
        /// are touched from the finalizer.
        /// </summary>
        ~ViewControlBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Scans from the top overlay down, lowering priority by one for each non-matching tool, so
        /// the result counts tools rather than overlays. Example with two overlays, top [A, B] and
        /// bottom [C], asking for C: the value starts at 2, A makes it 1, B makes it 0, and C
        /// matches, giving true with 0. Asking for A gives true with 2. When nothing matches,
        /// priority is left at the count minus all tools seen and the method returns false.
        /// </summary>
        public bool TryGetToolPriority(Tool tool, out int priority)
        {
            priority = _overlays.Count;

            for (int index = _overlays.Count - 1; index >= 0; --index)
            {
                if (_overlays[index].Overlay.Tools != null)
                {
                    foreach (var currentTool in _overlays[index].Overlay.Tools)
                    {
                        if (currentTool == tool)
                        {
                            return true;
                        }
                        --priority;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Lazily evaluated, in bottom-to-top order, and it includes disabled overlays.
        /// </summary>
        public IEnumerable<IOverlay> GetOverlaysImplementingTool(Tool tool)
        {
            return _overlays.Select(entry => entry.Overlay).Where(overlay => overlay.Tools != null && overlay.Tools.Contains(tool));
        }

        /// <summary>
        /// The full-focus holder gets the event first if it accepts it, whatever its Enabled flag.
        /// Otherwise every enabled accepting overlay handles it, from the top down, until one
        /// returns full focus. The last handler's feedback is returned, so a null from a lower
        /// overlay replaces an earlier non-null value.
        /// </summary>
        public virtual Feedback OnImperativeEvent(Tool tool)
        {
            if (_disposed)
            {
                _Log.Error("Can't handle an imperative event when disposed.");
                return null;
            }

            if (_overlayWithFullFocus != null && _overlayWithFullFocus.OnTestImperativeEvent(tool))
            {
                return _overlayWithFullFocus.OnImperativeEvent(tool);
            }

            Feedback feedback = null;
            for (int index = _overlays.Count - 1; index >= 0; --index)
            {
                if (_overlays[index].Enabled && _overlays[index].Overlay.OnTestImperativeEvent(tool))
                {
                    feedback = _overlays[index].Overlay.OnImperativeEvent(tool);
                    if (feedback != null && feedback.FocusTypeIncludes(Feedback.FullFocus))
                    {
                        break;
                    }
                }
            }

            return feedback;
        }

        /// <summary>
        /// Same order as OnImperativeEvent, but it only asks and never delivers the event.
        /// </summary>
        public virtual bool OnTestImperativeEvent(Tool tool)
        {
            if (_disposed)
            {
                _Log.Error("Can't test an imperative event when disposed.");
                return false;
            }

            if (_overlayWithFullFocus != null && _overlayWithFullFocus.OnTestImperativeEvent(tool))
            {
                return true;
            }

            for (int index = _overlays.Count - 1; index >= 0; --index)
            {
                if (_overlays[index].Enabled && _overlays[index].Overlay.OnTestImperativeEvent(tool))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ignores the current full-focus holder and returns true at the first enabled overlay,
        /// from the top, whose hit test reports full focus.
        /// </summary>
        public virtual bool OnHitTest(Tool tool, InputEvent inputEvent)
        {
            if (_disposed)
            {
                _Log.Error("Can't test a mouse event when disposed.");
                return false;
            }

            for (int index = _overlays.Count - 1; index >= 0; --index)
            {
                if (_overlays[index].Enabled)
                {
                    var feedback = _overlays[index].Overlay.OnHitTest(tool, inputEvent);
                    if (feedback != null && feedback.FocusTypeIncludes(Feedback.FullFocus))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// While an overlay holds full focus it receives every mouse event, with no hit testing.
        /// Otherwise the enabled overlays are hit-tested from the top to choose one target.
        /// </summary>
        public virtual Feedback OnMouseEvent(Tool tool, InputEvent inputEvent)
        {
            if (_disposed)
            {
                _Log.Error("Can't handle a mouse event when disposed.");
                return null;
            }

            Feedback frontMostFeedback = null;

            if (_overlayWithFullFocus != null)
            {
                return HandleMouseEventAndUpdateFocus(tool, inputEvent, _overlayWithFullFocus);
            }

            // Starts with an empty Feedback rather than null, so the Value.FocusTypeIncludes check
            // below needs no null guard.
            KeyValuePair<IOverlay, Feedback> frontMostOverlayAndFeedback =
                new KeyValuePair<IOverlay, Feedback>(null, new Feedback());

            for (int i = _overlays.Count - 1; i >= 0; --i)
            {
                if (_overlays[i].Enabled)
                {
                    var overlay = _overlays[i].Overlay;

                    frontMostFeedback = overlay.OnHitTest(tool, inputEvent);
                    if (frontMostFeedback != null)
                    {
                        // A full-focus hit always replaces the candidate. For a context-based tool
                        // the topmost such hit wins and the scan stops. Otherwise scanning
                        // continues, so the lowest full-focus hit wins. Example: top T reports
                        // highlight and bottom B reports full; T becomes the candidate, then B
                        // replaces it.
                        if (frontMostFeedback.FocusTypeIncludes(Feedback.FullFocus))
                        {
                            frontMostOverlayAndFeedback = new KeyValuePair<IOverlay, Feedback>(overlay, frontMostFeedback);
                            if (!tool.ContextBased)
                            {
                                continue;
                            }

                            break;
                        }

                        // A highlight hit replaces the candidate only while the candidate lacks
                        // full focus, so with highlights alone the lowest one wins.
                        if (frontMostFeedback.FocusTypeIncludes(Feedback.HighlightFocus) && !frontMostOverlayAndFeedback.Value.FocusTypeIncludes(Feedback.FullFocus))
                        {
                            frontMostOverlayAndFeedback = new KeyValuePair<IOverlay, Feedback>(overlay, frontMostFeedback);
                        }
                    }
                }
            }

            // With no candidate, no overlay receives the event and none of the focus fields
            // change.
            if (frontMostOverlayAndFeedback.Key != null)
            {
                return HandleMouseEventAndUpdateFocus(tool, inputEvent, frontMostOverlayAndFeedback.Key);
            }

            return null;
        }

        /// <summary>
        /// Only the keyboard-focus holder receives keys. A ForceLoseKeyboardFocus result releases
        /// that focus after handling, but the feedback is still returned.
        /// </summary>
        public virtual Feedback OnKeyEvent(InputEvent inputEvent)
        {
            if (_disposed)
            {
                _Log.Error("Can't handle a key event when disposed.");
                return null;
            }

            if (_overlayWithKeyboardFocus != null)
            {
                var feedback = _overlayWithKeyboardFocus.OnKeyEvent(inputEvent);

                if (feedback != null && feedback.FocusTypeIncludes(Feedback.ForceLoseKeyboardFocus))
                {
                    OnLostFocus(Feedback.KeyboardFocus);
                }

                return feedback;
            }

            return null;
        }

        /// <summary>
        /// Top means the end of the list. That entry is tested first for input and drawn last by
        /// DrawOverlays.
        /// </summary>
        public void AddOverlayOnTop(Guid id, IOverlay overlay)
        {
            InsertOverlay(_overlays.Count, id, overlay);
        }

        /// <summary>
        /// Inserting at index 0 shifts every existing entry up by one.
        /// </summary>
        public void AddOverlayOnBottom(Guid id, IOverlay overlay)
        {
            InsertOverlay(0, id, overlay);
        }

        /// <summary>
        /// Ids with no matching entry are ignored. Every entry is marked dirty, not only the listed
        /// ones. Focus fields are left as they are.
        /// </summary>
        public void DisableOverlays(ICollection<Guid> overlayId)
        {
            foreach (var overlay in _overlays)
            {
                if (overlayId.Contains(overlay.Id))
                {
                    overlay.Enabled = false;
                }
                // _dirtyOverlays is a list, so this can add duplicates. That does not matter,
                // because DrawOverlays only tests membership and then clears the list.
                _dirtyOverlays.Add(overlay.Id);
            }
        }

        /// <summary>
        /// Mirrors DisableOverlays, and also marks every entry dirty.
        /// </summary>
        public void EnableOverlays(ICollection<Guid> overlayId)
        {
            foreach (var overlay in _overlays)
            {
                if (overlayId.Contains(overlay.Id))
                {
                    overlay.Enabled = true;
                }
                _dirtyOverlays.Add(overlay.Id);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer does not need to
            // run.
            GC.SuppressFinalize(this);
        }

        public TViewContext UncachedViewContext
        {
            get { return _uncachedViewContext; }
        }

        public IViewContext BaseViewContext
        {
            get { return _uncachedViewContext; }
        }

        public IViewPresentation ViewPresentation
        {
            get { return _viewPresentationAndSizeAndVisibility.ViewPresentation; }
            set { _viewPresentationAndSizeAndVisibility.ViewPresentation = value; }
        }

        public ICursorManager CursorManager
        {
            // Pushes the new manager to existing overlays. Overlays added later receive the
            // current value in InsertOverlay.
            set
            {
                _cursorManager = value;
                foreach (OverlayEntry overlayEntry in _overlays)
                {
                    overlayEntry.Overlay.CursorManager = value;
                }
            }
            get { return _cursorManager; }
        }

        public int NumberOfOverlays
        {
            get { return _overlays.Count; }
        }

        public IReadOnlyState<IntegerSize2> ViewSize
        {
            get { return _viewPresentationAndSizeAndVisibility.ViewSize; }
        }

        public IReadOnlyState<VisualizerErrorCode> VisualizerHadError
        {
            get
            {
                return _visualizerError;
            }
            protected set
            {
                _visualizerError = value;
            }
        }

        public ISet<Tool> Tools
        {
            // Builds a fresh snapshot on each call. It covers every overlay's tools, including
            // disabled ones, and duplicates collapse into one entry.
            get
            {
                return new ImmutableSet<Tool>(_overlays.Select(entry => entry.Overlay.Tools).Where(tools => tools != null).SelectMany(tools => tools));
            }
        }

        public IReadOnlyState<bool> Linked { get; protected set; }

        public IEnumerable<OverlayEntry> Overlays
        {
            get { return _overlays; }
        }

        /// <summary>
        /// DrawOverlays fetches draw lists for this resolution. Subclasses may override the default
        /// of Full.
        /// </summary>
        protected virtual Resolution CurrentResolution
        {
            get { return Resolution.Full; }
        }

        protected WeakPropertyChangedEventListeners WeakPropertyChangedListeners
        {
            get { return _propertyChangedListeners; }
        }

        /// <summary>
        /// Sends change notifications from the input to OnOverlayNotified. A sender that is not an
        /// IOverlay resolves to null there and is ignored.
        /// </summary>
        protected void AcceptOverlayInput(INotifyPropertyChanged input)
        {
            _propertyChangedListeners.AddListener(input, _overlayHandler);
        }

        /// <summary>
        /// Returns SuccessWithNoChange unless an enabled overlay reports something else, in which
        /// case the last such result wins. TimeOut or Aborted returns at once, and later overlays
        /// are left un-updated. The resolution reported back by each entry is discarded.
        /// </summary>
        protected StatusCode DoOverlayUpdate(IAborter aborter, Resolution resolution)
        {
            StatusCode statusCode = StatusCode.SuccessWithNoChange;
            foreach (var overlayEntry in _overlays)
            {
                if (overlayEntry.Enabled)
                {
                    Resolution foundResolution;
                    var result = overlayEntry.Update(aborter, resolution, out foundResolution);

                    if (result == StatusCode.TimeOut || result == StatusCode.Aborted)
                    {
                        return result;
                    }

                    if (result != StatusCode.SuccessWithNoChange)
                    {
                        statusCode = result;
                    }
                }
            }

            return statusCode;
        }

        /// <summary>
        /// Draws bottom to top. An entry is drawn only if it has a value for CurrentResolution, its
        /// draw lists are non-null, it is dirty, and it is enabled.
        /// </summary>
        protected void DrawOverlays(IViewPresentation viewPresentation)
        {
            foreach (var overlayEntry in _overlays)
            {
                ImmutableCollection<Render.IDrawList> drawLists;
                if (overlayEntry.TryGetValueForResolution(CurrentResolution, out drawLists))
                {
                    if (drawLists != null && _dirtyOverlays.Contains(overlayEntry.Id) && overlayEntry.Enabled)
                    {
                        viewPresentation.DrawOverlay(MonitorPixelsPerMM, overlayEntry.Id, drawLists, overlayEntry.Overlay.DrawMode);
                    }
                }
            }
            // Clears every id, including entries skipped above for lacking draw lists or being
            // disabled.
            _dirtyOverlays.Clear();
        }

        /// <summary>
        /// Sums the per-entry estimates of enabled overlays only. With no enabled overlays the
        /// result is 0.0.
        /// </summary>
        protected double GetEstimatedOverlayUpdateTime(Resolution resolution)
        {
            double totalTime = 0.0;
            foreach (var overlayEntry in _overlays)
            {
                if (overlayEntry.Enabled)
                {
                    totalTime += overlayEntry.GetEstimatedUpdateTime(resolution);
                }
            }
            return totalTime;
        }

        /// <summary>
        /// Looks the overlay up by reference. An overlay that is not in the stack resolves to
        /// Guid.Empty, and that value is what gets added.
        /// </summary>
        protected virtual void OnOverlayNotified(IOverlay overlay)
        {
            if (overlay != null)
            {
                var id = FindOverlayId(overlay);
                if (!_dirtyOverlays.Contains(id))
                {
                    _dirtyOverlays.Add(id);
                }
            }
        }

        /// <summary>
        /// Returns the list index, or -1 when no entry has the id. InsertOverlay relies on this to
        /// reject duplicate ids.
        /// </summary>
        protected int FindOverlay(Guid id)
        {
            for (int i = 0; i < _overlays.Count; ++i)
            {
                if (_overlays[i].Id == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Compares by reference and returns the first match.
        /// </summary>
        protected Guid FindOverlayId(IOverlay overlay)
        {
            for (int i = 0; i < _overlays.Count; ++i)
            {
                if (_overlays[i].Overlay == overlay)
                {
                    return _overlays[i].Id;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Called through the PresentationReset event. It marks all overlays dirty so the next
        /// DrawOverlays redraws them, and sets OverlaysDirty for subclasses to act on.
        /// </summary>
        protected virtual void PresentationReset()
        {
            foreach (var overlayEntry in Overlays)
            {
                _dirtyOverlays.Add(overlayEntry.Id);
            }
            OverlaysDirty = true;
        }

        protected bool OverlaysDirty { get; set; }

        /// <summary>
        /// The _disposed flag makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing)
                {
                    // Iterates over an array copy rather than over _overlays itself. Each
                    // overlay's change listener is removed before the overlay is disposed.
                    foreach (var overlay in _overlays.Select(o=>o.Overlay).ToArray())
                    {
                        _propertyChangedListeners.RemoveListener(overlay, _overlayHandler);
                        overlay.Dispose();
                    }
                    _overlays.Clear();
                    _viewPresentationAndSizeAndVisibility.PresentationReset -= OnViewPresentationReset;
                    _viewPresentationAndSizeAndVisibility.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Each overlay receives this method as its MessageSourceCreator, so every call runs the
        /// constructor-supplied factory.
        /// </summary>
        protected MessageSource CreateMessageSource()
        {
            return _createMessageSource();
        }

        private void OnOverlayPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var overlay = sender as IOverlay;
            OnOverlayNotified(overlay);
        }

        private void OnViewPresentationReset(object sender, EventArgs args)
        {
            PresentationReset();
        }


        /// <summary>
        /// Each focus hand-over notifies the previous holder through OnLostFocus before the new
        /// overlay is stored. After this method, full and highlight focus belong to this overlay
        /// exactly when the feedback includes them, and are otherwise cleared. Keyboard focus
        /// persists across events unless ForceLoseKeyboardFocus is present. Example: feedback with
        /// KeyboardFocus and ForceLoseKeyboardFocus sets the keyboard holder and then immediately
        /// releases it.
        /// </summary>
        private Feedback HandleMouseEventAndUpdateFocus(Tool tool, InputEvent e, IOverlay overlay)
        {
            var feedback = overlay.OnMouseEvent(tool, e);

            if (feedback != null && feedback.FocusTypeIncludes(Feedback.KeyboardFocus) && _overlayWithKeyboardFocus != overlay)
            {
                OnLostFocus(Feedback.KeyboardFocus);
                _overlayWithKeyboardFocus = overlay;
            }

            if (feedback != null && feedback.FocusTypeIncludes(Feedback.ForceLoseKeyboardFocus))
            {
                OnLostFocus(Feedback.KeyboardFocus);
            }

            if (feedback != null && feedback.FocusTypeIncludes(Feedback.FullFocus) && _overlayWithFullFocus != overlay)
            {
                OnLostFocus(Feedback.FullFocus);
                _overlayWithFullFocus = overlay;
            }

            if (feedback != null && feedback.FocusTypeIncludes(Feedback.HighlightFocus) && _overlayWithHighlightFocus != overlay)
            {
                OnLostFocus(Feedback.HighlightFocus);
                _overlayWithHighlightFocus = overlay;
            }

            if (feedback == null || !feedback.FocusTypeIncludes(Feedback.FullFocus))
            {
                OnLostFocus(Feedback.FullFocus);
            }

            if (feedback == null || !feedback.FocusTypeIncludes(Feedback.HighlightFocus))
            {
                OnLostFocus(Feedback.HighlightFocus);
            }

            return feedback;
        }

        /// <summary>
        /// Notifies the current holder of the given focus type and clears that field; it does
        /// nothing when there is no holder. Any focus type other than these three throws.
        /// </summary>
        private void OnLostFocus(FocusTypes lostFocusType)
        {
            if (_disposed)
            {
                _Log.Error("Can't handle lost focus event when disposed.");
                return;
            }

            switch (lostFocusType)
            {
                case FocusTypes.FullFocus:
                    if (_overlayWithFullFocus != null)
                    {
                        _overlayWithFullFocus.OnLostFocus(Feedback.FullFocus);
                        _overlayWithFullFocus = null;
                    }
                    break;
                case FocusTypes.HighlightFocus:
                    if (_overlayWithHighlightFocus != null)
                    {
                        _overlayWithHighlightFocus.OnLostFocus(Feedback.HighlightFocus);
                        _overlayWithHighlightFocus = null;
                    }
                    break;
                case FocusTypes.KeyboardFocus:
                    if (_overlayWithKeyboardFocus != null)
                    {
                        _overlayWithKeyboardFocus.OnLostFocus(Feedback.KeyboardFocus);
                        _overlayWithKeyboardFocus = null;
                    }
                    break;
                default:
                    throw new ArgumentException("Unknown focus type: " + lostFocusType);
            }
        }

        /// <summary>
        /// A duplicate id throws before anything changes. The new overlay then receives the shared
        /// view size, cursor manager and message source factory. The presentation, if one is set,
        /// is reset and the new id is marked dirty.
        /// </summary>
        private void InsertOverlay(int index, Guid id, IOverlay overlay)
        {
            if (FindOverlay(id) >= 0)
            {
                throw new ArgumentException("\"" + id + " has already been used");
            }

            _overlays.Insert(index, new OverlayEntry(id, overlay));
            overlay.ViewSize = ViewSize;
            overlay.CursorManager = CursorManager;
            overlay.MessageSourceCreator = CreateMessageSource;

            AcceptOverlayInput(overlay);
            if (_viewPresentationAndSizeAndVisibility.ViewPresentation != null)
            {
                _viewPresentationAndSizeAndVisibility.ViewPresentation.Reset();
            }
            _dirtyOverlays.Add(id);
        }

        private readonly WeakPropertyChangedEventListeners _propertyChangedListeners = new WeakPropertyChangedEventListeners();

        /// <summary>
        /// Owned by this instance and disposed in Dispose(true).
        /// </summary>
        private readonly ViewPresentationAndSize _viewPresentationAndSizeAndVisibility;

        private TViewContext _uncachedViewContext;
        private ICursorManager _cursorManager;
        private IReadOnlyState<VisualizerErrorCode> _visualizerError;
        /// <summary>
        /// Each of these three fields is either null or an overlay from the stack. OnLostFocus is
        /// the only place they are set back to null.
        /// </summary>
        private IOverlay _overlayWithHighlightFocus;
        private IOverlay _overlayWithKeyboardFocus;
        private IOverlay _overlayWithFullFocus;
        private readonly EventHandler<PropertyChangedEventArgs> _overlayHandler;
        private readonly Func<MessageSource> _createMessageSource;

        private bool _disposed;

        /// <summary>
        /// Index 0 is the bottom of the stack and the last entry is the top.
        /// </summary>
        private readonly List<OverlayEntry> _overlays = new List<OverlayEntry>();

        /// <summary>
        /// Holds the ids to redraw on the next DrawOverlays call.
        /// </summary>
        private readonly IList<Guid> _dirtyOverlays = new List<Guid>();
        private static readonly log4net.ILog _Log = log4net.LogManager.GetLogger(typeof(ViewControlBase<TViewContext>));
    }
}
