/*
 * Base class for overlays that scroll a view along its viewing direction in response to several
 * input tools. Drag-type tools either scroll in proportion to mouse movement or start a
 * timer-driven velocity scroll. The velocity scroll's rate and sign come from where the pointer
 * sits in the view. Row and page tools jump to the next enumerated scroll position or by a fixed
 * step. Every scroll is sent out as a broadcast ScrollMessage or ScrollInitiatedMessage, not
 * applied directly. Derived classes supply the step sizes, the enumerated positions, the largest
 * scroll range and how a power scroll is performed. The shared flag _ignoreActiveNotifications
 * limits mouse-move handling to once per computation pass.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control.Tools;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Dictionary = Valvaren.Hrs.Common.Dictionary;

namespace Valvaren.Hrs.Common.Control
{
    public abstract class ScrollOverlayBase : Overlay
    {
        #region Fields

        private bool _disposed;

        /// <summary>
        /// All tools this overlay registers with its base. OnHitTestInternal and
        /// OnImperativeEventInternal decide which of them actually act.
        /// </summary>
        private static readonly Tool[] _Tools =
        {
            CommonTools.ClickScroll, CommonTools.ClickScrollSlab,
            CommonTools.Scroll, CommonTools.ScrollSlab,
            CommonTools.PageBackward, CommonTools.PageForward,
            CommonTools.RowForward, CommonTools.RowBackward,
            CommonTools.JumpToEnd, CommonTools.JumpToStart,
            CommonTools.JumpToMiddle
        };

        private readonly IReadOnlyState<Vector3> _pointOfInterest;
        private readonly IReadOnlyState<Vector3> _viewDirection;
        private IReadOnlyState<double> _pixelsPerMM;
        private IReadOnlyState<ScrollDirection> _scrollInteractionDirection;
        private IReadOnlyState<ScrollInteractionMode> _scrollInteractionMode;
        private readonly IReadOnlyState<bool> _handlePowerScrollMouseGesture;
        private IReadOnlyState<ScrollMode> _scrollMode;
        private readonly Dispatcher _dispatcher;
        private readonly IFrameOfReference _frameOfReference;

        private ITimer _velocityScrollTimer;
        private bool _velocityScrollRunning;
        /// <summary>
        /// Sign of the current velocity, -1 or +1, set by UpdateIntervalAndDirection and passed as
        /// the step direction by VelocityScrollStep.
        /// </summary>
        private int _scrollDirection;
        /// <summary>
        /// The interaction direction, scroll mode and tool id are captured when a gesture begins.
        /// Changes to the live states during a drag therefore do not affect that gesture.
        /// </summary>
        private ScrollDirection _cachedScrollInteractionDirection;
        private ScrollMode _cachedScrollMode;
        private ToolId _cachedToolId;

        private Ramp _velocityRamp;
        /// <summary>
        /// Set true once a mouse-move has been handled, and reset to false on the dispatcher thread
        /// in TryDoComputation. Because it is registered as an input, changing it is part of the
        /// overlay's state, and further move events are skipped until the next computation.
        /// </summary>
        private ReadWriteState<bool> _ignoreActiveNotifications;

        #endregion

        #region ctor

        /// <summary>
        /// All arguments are null-checked before being stored. The ramp is built at the end, so the
        /// velocity mapping exists before any gesture can start.
        /// </summary>
        protected ScrollOverlayBase(IReadOnlyState<Vector3> pointOfInterest, IReadOnlyState<Vector3> viewDirection,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<ScrollDirection> scrollInteractionDirection,
            IReadOnlyState<ScrollInteractionMode> scrollInteractionMode,
            IReadOnlyState<bool> powerScrollEnabled,
            IReadOnlyState<ScrollMode> scrollMode,
            Dispatcher dispatcher,
            ITimer velocityScrollTimer,
            IFrameOfReference frameOfReference)
            : base(_Tools)
        {
            PreconditionHelper.CheckNotNull(pointOfInterest, "pointOfInterest");
            PreconditionHelper.CheckNotNull(viewDirection, "viewDirection");
            PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");
            PreconditionHelper.CheckNotNull(scrollInteractionDirection, "scrollInteractionDirection");
            PreconditionHelper.CheckNotNull(scrollInteractionMode, "scrollInteractionMode");
            PreconditionHelper.CheckNotNull(powerScrollEnabled, "powerScrollEnabled");
            PreconditionHelper.CheckNotNull(scrollMode, "scrollMode");
            PreconditionHelper.CheckNotNull(dispatcher, "dispatcher");
            PreconditionHelper.CheckNotNull(velocityScrollTimer, "velocityScrollTimer");
            PreconditionHelper.CheckNotNull(frameOfReference, "frameOfReference");

            _pointOfInterest = pointOfInterest;
            _viewDirection = viewDirection;
            _pixelsPerMM = pixelsPerMM;
            _scrollInteractionDirection = scrollInteractionDirection;
            _scrollInteractionMode = scrollInteractionMode;
            _handlePowerScrollMouseGesture = powerScrollEnabled;
            _scrollMode = scrollMode;
            _dispatcher = dispatcher;
            _velocityScrollTimer = velocityScrollTimer;
            _frameOfReference = frameOfReference;

            _ignoreActiveNotifications = new ReadWriteState<bool>(false);

            AcceptInput("IgnoreActiveNotifications", _ignoreActiveNotifications);

            InitializeVelocityScroll();
        }

        #endregion

        #region Overrides


        /// <summary>
        /// Which tools accept a hit depends on the live interaction mode. Drag mode accepts Scroll
        /// and ScrollSlab, Click mode accepts ClickScroll and ClickScrollSlab, and any other
        /// combination misses.
        /// </summary>
        protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
        {
            if (Equals(_scrollInteractionMode.Value, ScrollInteractionMode.Drag))
            {
                if (Equals(tool.Id, Dictionary.Control.ToolIds.Scroll) || 
                    Equals(tool.Id, Dictionary.Control.ToolIds.ScrollSlab))
                {
                    return true;
                }
            }

            if (Equals(_scrollInteractionMode.Value, ScrollInteractionMode.Click))
            {
                if (Equals(tool.Id, Dictionary.Control.ToolIds.ClickScroll) || Equals(tool.Id, Dictionary.Control.ToolIds.ClickScrollSlab))
                {
                    return true;
                }
            }


            return false;

        }

        /// <summary>
        /// Does nothing, not even the base call, unless power scrolling is enabled. For the four
        /// scroll tools it broadcasts that a scroll started and caches the gesture settings.
        /// Velocity mode sets an initial rate from the click point and then hooks and starts the
        /// timer. Proportional mode hides the cursor instead.
        /// </summary>
        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            if (_handlePowerScrollMouseGesture.Value)
            {
                base.OnBeginActive(inputEvent, tool);
                if (Equals(tool.Id, Dictionary.Control.ToolIds.Scroll) ||
                    Equals(tool.Id, Dictionary.Control.ToolIds.ScrollSlab) ||
                    Equals(tool.Id, Dictionary.Control.ToolIds.ClickScroll) ||
                    Equals(tool.Id, Dictionary.Control.ToolIds.ClickScrollSlab))
                {
                    BroadcastScrollInitiatedMessage();

                    _cachedScrollInteractionDirection = _scrollInteractionDirection.Value;
                    CachedScrollMode = _scrollMode.Value;
                    _cachedToolId = tool.Id;

                    // UpdateIntervalAndDirection runs before the timer starts, so the first tick
                    // already uses an interval and sign derived from the click point.
                    if (CachedScrollMode == ScrollMode.Velocity)
                    {
                        UpdateIntervalAndDirection(inputEvent.Point);
                        _velocityScrollRunning = true;
                        _velocityScrollTimer.Tick += VelocityScrollStep;
                        _velocityScrollTimer.Start();
                    }
                    else if (CachedScrollMode == ScrollMode.Proportional)
                    {
                        HideCursor();
                    }
                }
            }
        }

        /// <summary>
        /// The first move event after each computation does the work and sets the ignore flag.
        /// Proportional mode converts the drag along the cached axis into a scroll distance. Other
        /// modes only recompute the velocity. Velocity tracking below still runs on every event,
        /// even ignored ones.
        /// </summary>
        protected override void OnActive(InputEvent inputEvent, Tool tool)
        {
            if (!_ignoreActiveNotifications.Value)
            {
                _ignoreActiveNotifications.Value = true;

                if (Equals(tool.Id, Dictionary.Control.ToolIds.Scroll) ||
                    Equals(tool.Id, Dictionary.Control.ToolIds.ScrollSlab) ||
                    Equals(tool.Id, Dictionary.Control.ToolIds.ClickScroll) ||
                    Equals(tool.Id, Dictionary.Control.ToolIds.ClickScrollSlab))
                {
                    if (CachedScrollMode == ScrollMode.Proportional)
                    {
                        // Note: this is mouse screen pixels distance, not measured in any Millimeters
                        double screenSpaceDragDistance = 0;
                        switch (_cachedScrollInteractionDirection)
                        {
                            case ScrollDirection.Horizontal:
                                screenSpaceDragDistance = DragDelta.X;
                                break;
                            case ScrollDirection.Vertical:
                                screenSpaceDragDistance = DragDelta.Y;
                                break;
                            default:
                                throw new ArgumentException("Unknown ScrollDirection.");
                        }

                        // The sign is flipped so the drag maps to scrolling the other way along
                        // the normal. Example: a 10 pixel drag with 0.5 mm per pixel gives -5.
                        double distanceAlongNormal = -screenSpaceDragDistance*ScrollMMPerPixel.Value;

                        PowerScrollByDistance(distanceAlongNormal);

                        // After each proportional step the pointer is put back at the initial
                        // click point.
                        MoveMouse(InitialClickPoint);
                    }
                    else
                    {
                        UpdateIntervalAndDirection(inputEvent.Point);
                    }
                }
            }

            // Keeps rate and direction following the pointer on every move, independent of the
            // throttling flag above.
            if (_velocityScrollRunning)
            {
                UpdateIntervalAndDirection(inputEvent.Point);
            }
        }

        /// <summary>
        /// Runs for every gesture end whatever mode was used: it stops velocity scrolling, unhooks
        /// the tick handler and makes the cursor visible again.
        /// </summary>
        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);

            _velocityScrollRunning = false;
            _velocityScrollTimer.Stop();
            _velocityScrollTimer.Tick -= VelocityScrollStep;
            ShowCursor();
        }


        /// <summary>
        /// A scroll-initiated message is broadcast before the tool is examined, so it goes out even
        /// when an unknown tool then throws. RowBackward and PageBackward pass direction +1, and
        /// RowForward and PageForward pass -1.
        /// </summary>
        protected override bool OnImperativeEventInternal(Tool tool)
        {
            BroadcastScrollInitiatedMessage();

            if (tool == CommonTools.RowBackward)
            {
                ScrollByDistance(NextUnitScrollDistance(1));
            }
            else if (tool == CommonTools.RowForward)
            {
                ScrollByDistance(NextUnitScrollDistance(-1));
            }
            else if (tool == CommonTools.PageBackward)
            {
                ScrollByDistance(NextSlabScrollDistance(1));
            }
            else if (tool == CommonTools.PageForward)
            {
                ScrollByDistance(NextSlabScrollDistance(-1));
            }
            else
            {
                throw new ArgumentException("Unrecognized tool");
            }

            return true;
        }


        /// <summary>
        /// Clears the ignore flag through the dispatcher, so the next mouse-move is handled. It
        /// also restarts a velocity scroll whose timer was stopped. The draw lists themselves come
        /// from the base.
        /// </summary>
        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
        {
            _dispatcher.ExecuteOnDispatcherThread(() =>
                {
                    _ignoreActiveNotifications.Value = false;
                }
                );

            // Do we need to kickstart the inputevent-loop again?
            if (_velocityScrollRunning)
            {
                // The timer can be stopped while velocity scrolling is still flagged, for example
                // after UpdateIntervalAndDirection ran, so it is restarted here.
                if (!_velocityScrollTimer.Running)
                {
                    _velocityScrollTimer.Start();
                }
            }

            return base.TryDoComputation(aborter, resolution, freshStart, out value);
        }


        #endregion

        /// <summary>
        /// Moves along the normalized view direction. Example: point of interest (0,0,10), view
        /// direction (0,0,2) and distance -5 give (0,0,5). The result is broadcast, not applied.
        /// </summary>
        protected virtual void ScrollByDistance(double distanceAlongNormal)
        {
            Vector3 point = PointOfInterest.Value + ViewDirection.Value.Normalize().ScalarMultiply(distanceAlongNormal);
            ScrollToLocation(point);
        }

        /// <summary>
        /// Sends the target point together with this overlay's frame of reference.
        /// </summary>
        protected virtual void ScrollToLocation(Vector3 newScrollLocation)
        {
            MessageBroadcaster.Instance.Broadcast(new ScrollMessage(CreateMessageSource(), newScrollLocation, _frameOfReference));
        }

        protected void BroadcastScrollInitiatedMessage()
        {
            MessageBroadcaster.Instance.Broadcast(new ScrollInitiatedMessage(CreateMessageSource()));
        }

        protected void ScrollToPoint(Vector3 point)
        {
            MessageBroadcaster.Instance.Broadcast(new ScrollMessage(CreateMessageSource(), point, _frameOfReference));
        }

        #region Properties

        protected IReadOnlyState<Vector3> PointOfInterest
        {
            get { return _pointOfInterest; }
        }

        protected IReadOnlyState<Vector3> ViewDirection
        {
            get { return _viewDirection; }
        }

        protected ScrollMode CachedScrollMode
        {
            get { return _cachedScrollMode; }
            private set { _cachedScrollMode = value; }
        }

        /// <summary>
        /// Range, enumerated positions and step sizes that derived classes supply for the
        /// proportional mapping and for row and page steps.
        /// </summary>
        protected abstract IReadOnlyState<double> LargestPossibleScrollMM { get; }
        protected abstract IReadOnlyState<ImmutableCollection<Vector3>> SlabSpacedScrollPositions { get; }
        protected abstract IReadOnlyState<ImmutableCollection<Vector3>> UnitSpacedScrollPositions { get; }
        protected abstract IReadOnlyState<double> SlabScrollStepSize { get; }
        protected abstract IReadOnlyState<double> UnitScrollStepSize { get; }

        /// <summary>
        /// Used by proportional and velocity scrolling, whereas row and page tools go through
        /// ScrollByDistance.
        /// </summary>
        protected abstract void PowerScrollByDistance(double distanceAlongNormal);


        private IReadOnlyState<double> _scrollMMPerPixel;

        /// <summary>
        /// Built on first use instead of in the constructor, so the abstract
        /// LargestPossibleScrollMM is read from the derived class only after construction. It is
        /// then cached for the life of the overlay.
        /// </summary>
        private IReadOnlyState<double> ScrollMMPerPixel
        {
            get
            {
                if (_scrollMMPerPixel == null)
                {
                    const double maxScreenMMForFullProportionalPowerScrollMM = 100;

                    // Number of pixels spanning 100 mm on screen. Example: 4 pixels per mm gives
                    // 400 pixels.
                    var maxScreenMMForFullProportionalPowerScrollPixels = _pixelsPerMM.Derived(
                            (ppm) => ppm * maxScreenMMForFullProportionalPowerScrollMM
                        );

                    _scrollMMPerPixel = new ProportionalScrollMMPerPixel(LargestPossibleScrollMM, maxScreenMMForFullProportionalPowerScrollPixels, _scrollInteractionDirection, ViewSize);
                }

                return _scrollMMPerPixel;
            }
        }

        #endregion

        #region Velocity scrolling

        /// <summary>
        /// Maps the pointer position along the cached axis through the velocity ramp, using the
        /// view height or width as the range, and sets a directional cursor. A zero result stops
        /// velocity scrolling. Otherwise the result sets the tick interval and the sign.
        /// </summary>
        private void UpdateIntervalAndDirection(Vector2 mousePosition)
        {
            double multiplier = 0; // Between -1 and 1, where -1 is maximum power scroll backwards, 0 is nothing and 1 is max power scroll forward.
            switch (_cachedScrollInteractionDirection)
            {
                case ScrollDirection.Vertical:
                    multiplier = _velocityRamp.Evaluate(mousePosition.Y, 0, ViewSize.Value.Height);
                    // Pointer positions past the middle of the view get the south or east cursor,
                    // and the rest get north or west.
                    if(mousePosition.Y / ViewSize.Value.Height > 0.5)
                    {
                        SetCursor("cursor.velocity.s");
                    }
                    else
                    {
                        SetCursor("cursor.velocity.n");
                    }
                    break;
                case ScrollDirection.Horizontal:
                    multiplier = _velocityRamp.Evaluate(mousePosition.X, 0, ViewSize.Value.Width);
                    if(mousePosition.X / ViewSize.Value.Width > 0.5)
                    {
                        SetCursor("cursor.velocity.e");
                    }
                    else
                    {
                        SetCursor("cursor.velocity.w");
                    }
                    break;
                default:
                    throw new ArgumentException("Unknown Direction.");
            }

            // Inside the ramp's zero region the timer is stopped and its interval set to the
            // maximum, and the running flag is cleared so TryDoComputation does not restart it.
            if (multiplier == 0)
            {
                _velocityScrollTimer.Stop();
                _velocityScrollRunning = false;
                _velocityScrollTimer.Interval = TimeSpan.MaxValue;
            }
            else
            {
                _velocityScrollRunning = true;
                // A larger multiplier gives a shorter interval and so faster stepping. Example: 20
                // gives 0.05 s between ticks and 0.5 gives 2 s.
                _velocityScrollTimer.Interval = TimeSpan.FromSeconds(Math.Abs(1/multiplier));
                _scrollDirection = Math.Sign(multiplier);
            }
        }

        /// <summary>
        /// Builds a five-region ramp whose widths sum to 100. Its outer regions give the fixed ±20,
        /// the inner ones blend between 0.5 and 20, and the middle region gives 0. The first two
        /// regions are positive and the last two negative.
        /// </summary>
        private void InitializeVelocityScroll()
        {
            // Set all the parameters for the ramp
            IReadOnlyState<double> maxVelocity = new ReadWriteState<double>(20);
            IReadOnlyState<double> minVelocity = new ReadWriteState<double>(0.5);

            _velocityRamp = new Ramp(new[]
                {
                    new Ramp.Region(5, (multiplier) => maxVelocity.Value),
                    new Ramp.Region(40, (multiplier) => (1 - multiplier)*(maxVelocity.Value - minVelocity.Value) + minVelocity.Value),
                    new Ramp.Region(10, (multiplier) => 0),
                    new Ramp.Region(40, (multiplier) => -(multiplier*(maxVelocity.Value - minVelocity.Value) + minVelocity.Value)),
                    new Ramp.Region(5, (multiplier) => -maxVelocity.Value)
                });
        }

        #endregion

        #region Scroll interval
        private double NextSlabScrollDistance(int direction)
        {
            return NextScrollDistance(SlabSpacedScrollPositions.Value, SlabScrollStepSize.Value, direction);
        }

        private double NextUnitScrollDistance(int direction)
        {
            return NextScrollDistance(UnitSpacedScrollPositions.Value, UnitScrollStepSize.Value, direction);
        }

        /// <summary>
        /// Returns a signed distance along the view direction to the neighbouring enumerated
        /// position. It falls back to a fixed step when there are no positions or the current point
        /// matches none of them, and returns 0 at either end of the list.
        /// </summary>
        private double NextScrollDistance(IList<Vector3> scrollPositions, double scrollDistance, int direction)
        {
            // 0 means no movement, so return 0 distance.
            if (direction == 0)
            {
                return 0.0;
            }
            // Any positive value becomes 1 and any negative value -1, so the function moves at
            // most one slot. Example: 3 becomes 1.
            direction = direction > 0 ? 1 : -1;

            //If there are no enumerated scroll positions, assume we want to go one at a time based of scroll distance
            if (scrollPositions == null || scrollPositions.Count == 0)
            {
                return scrollDistance * direction;
            }

            var pointOfInterest = PointOfInterest.Value;

            // Try to find index of current scroll position in enumerated scroll positions
            int currentSlotIndex = -1;
            for (int i = 0; i < scrollPositions.Count; i++)
            {
                // The first position within SingleEpsilon of the point of interest counts as the
                // current slot.
                if (scrollPositions[i].Equals(pointOfInterest, Valvaren.Hrs.Helpers.SingleEpsilon))
                {
                    currentSlotIndex = i;
                    break;
                }
            }

            // If there are enumerated scroll positions, but they could not be found, we're on a position that is "interpolated",ie between two positions. Return one at a time.
            if (currentSlotIndex < 0)
            {
                return scrollDistance * direction;
            }
            
            // Move current slot index in the scroll-direction
            currentSlotIndex += direction;

            // Make sure we didn't scroll off either end.
            bool wasOperating = (currentSlotIndex >= 0) && (currentSlotIndex < scrollPositions.Count);
            // Example: at slot 0 with direction -1 the index becomes -1, so 0 is returned and no
            // scroll happens.
            if (!wasOperating)
            {
                return 0.0;
            }

            // Compute scrolldistance from new scrollslotindex
            var distanceToNextSlot = scrollPositions[currentSlotIndex] - PointOfInterest.Value;
            // The offset to the target slot is reduced to its extent along the current view
            // direction.
            double distance = distanceToNextSlot.ExtentInDirection(ViewDirection.Value);

            return distance;
        }

        #endregion

        /// <summary>
        /// Runs synchronously on the dispatcher at Input priority. If the mouse is no longer
        /// captured it clears the running flag and unhooks itself. Otherwise it takes one slab or
        /// unit step in the current direction and passes it to PowerScrollByDistance.
        /// </summary>
        private void VelocityScrollStep(object sender, EventArgs e)
        {
            _dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Input, (Action)(() =>
            {
                if (!IsMouseCaptured)
                {
                    _velocityScrollRunning = false;
                    _velocityScrollTimer.Tick -= VelocityScrollStep;
                }
                else
                {
                    _ignoreActiveNotifications.Value = true;  // Needed so that we don't move the mouse while velocity scrolling.

                    double distance = 0.0;

                    // The step kind follows the tool cached at gesture start. For any other tool
                    // the distance stays 0.
                    if (Equals(_cachedToolId, Dictionary.Control.ToolIds.ScrollSlab) ||
                        Equals(_cachedToolId, Dictionary.Control.ToolIds.ClickScrollSlab))
                    {
                        distance = NextSlabScrollDistance(_scrollDirection);
                        
                    }
                    else if (Equals(_cachedToolId, Dictionary.Control.ToolIds.Scroll) ||
                        Equals(_cachedToolId, Dictionary.Control.ToolIds.ClickScroll))
                    {
                        distance = NextUnitScrollDistance(_scrollDirection);
                    }

                    PowerScrollByDistance(distance);
                }
            }));
        }

        /// <summary>
        /// The tick handler is unhooked and the timer disposed only on the first call, and only
        /// when disposing is true. The base is disposed on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _velocityScrollTimer.Tick -= VelocityScrollStep;
                    _velocityScrollTimer.Dispose();
                }
            }

            _disposed = true;

            base.Dispose(disposing);
        }
    }
}
