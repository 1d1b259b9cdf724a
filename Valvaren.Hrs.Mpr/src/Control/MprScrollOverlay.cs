/*
 * Moves the MPR point of interest along the view direction and keeps each scroll inside the volume
 * data. The constructor builds the derived states the base class scrolls with: the slab step from
 * the voxel step, slab thickness and shared overlap; slab positions from the eroded bounds; and
 * the largest possible scroll from the bounds in patient space. Every scroll on this class passes
 * through ScrollByDistance, which clamps the distance against the signed distances that
 * GetDistancesToVolumeExtremes measures before the base class applies it. The crosshair length
 * state is enlarged during scroll drags and proportional power scrolls. A background delegate
 * resets it once scrolling has been quiet for the delay, and it shares a lock-guarded flag with
 * OnEndActive so the two do not conflict.
 */
namespace Valvaren.Hrs.Mpr.Control
{
    using System;
    using System.Threading;
    using System.Windows.Threading;
    
    using log4net;
    using Valvaren.Hrs.Common.Cache;
    using Valvaren.Hrs.Common.Control;
    using Valvaren.Hrs.Common.Dictionary.Control;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.PresentationModel;
    using Valvaren.Hrs.Logging;
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Message;
    using Valvaren.Hrs.Framework.Tools;
    using Valvaren.Hrs.DomainObjects;

    /// <summary>
    /// Scroll overlay for MPR that scrolls the crosshair.
    /// </summary>
    public class MprScrollOverlay : ScrollOverlayBase
    {
        // Maximum amount of time allowed to pass between XY plane scrolls to restore
        // the crosshair to its original size.
        private const int _CrosshairDelayInMilliseconds = 400;

        /// <summary>
        /// Used only by the background restore delegate to log a fatal exception before rethrowing
        /// it.
        /// </summary>
        private static readonly ILog _Log = LogManager.GetLogger(typeof(MprScrollOverlay));

        /// <summary>
        /// Guards _restoreCrosshairDelegateRunning and is also the Monitor that
        /// PowerScrollByDistance pulses and the restore delegate waits on.
        /// </summary>
        private object _crosshairRestoreLock = new object();
        /// <summary>
        /// True while a restore delegate owns resetting the crosshair length, so OnEndActive must
        /// not reset it early.
        /// </summary>
        private bool _restoreCrosshairDelegateRunning;

        private readonly IReadOnlyState<Matrix44> _volumeToPatient;
        private readonly IPrimaryState<CrosshairLength?> _toolRequestedCrosshairLength;
        /// <summary>
        /// Full volume bounds, used to decide whether the current plane intersects the data at all.
        /// </summary>
        private IReadOnlyState<Bounds3> _volumeBounds;
        /// <summary>
        /// Eroded bounds, used as the clamp range and as the targets of the jump tools.
        /// </summary>
        private IReadOnlyState<Bounds3> _erodedVolumeBounds;

        // Default overlap value
        private static IReadWriteState<double> _scrollOverlap = new ReadWriteState<double>(0.2);

        /// <summary>
        /// Gets the ScrollOverlap value, percent overlap of successive slabs.
        /// </summary>
        public static IReadWriteState<double> ScrollOverlap
        {
            // Static, so one overlap value is shared by every instance; changing it changes the
            // slab step size of all of them through their derived states.
            get { return _scrollOverlap; }
        }

        protected override IReadOnlyState<double> LargestPossibleScrollMM
        {
            get
            {
                // Derived in the constructor; recomputed from the volume transform and bounds
                // states rather than stored as a number.
                return _largestPossibleScrollMM;
            }
        }
        private IReadOnlyState<double> _largestPossibleScrollMM;
        private IReadOnlyState<ImmutableCollection<Vector3>> _slabSpacedScrollPositions;
        /// <summary>
        /// The supplied voxel-spaced positions, used unchanged.
        /// </summary>
        private IReadOnlyState<ImmutableCollection<Vector3>> _unitSpacedScrollPositions;
        private IReadOnlyState<double> _slabScrollStepSize;
        /// <summary>
        /// The voxel dimension in mm, used directly as the single-step size.
        /// </summary>
        private IReadOnlyState<double> _unitScrollStepSize;

        protected override IReadOnlyState<ImmutableCollection<Vector3>> SlabSpacedScrollPositions
        {
            get { return _slabSpacedScrollPositions; }
        }

        protected override IReadOnlyState<ImmutableCollection<Vector3>> UnitSpacedScrollPositions
        {
            get { return _unitSpacedScrollPositions; }
        }

        protected override IReadOnlyState<double> SlabScrollStepSize
        {
            get { return _slabScrollStepSize; }
        }

        protected override IReadOnlyState<double> UnitScrollStepSize
        {
            get { return _unitScrollStepSize; }
        }

        private IEventLogger _eventLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="MprScrollOverlay"/> class.
        /// </summary>
        public MprScrollOverlay(
            IReadOnlyState<ImmutableCollection<Vector3>> voxelSpacedScrollPositions,
            IReadOnlyState<Vector3> pointOfInterest,
            IReadOnlyState<Vector3> viewDirection,
            IReadOnlyState<double> slabThicknessMm,
            IReadOnlyState<double> voxelDimensionMM,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<Matrix44> volumeToPatient,
            IPrimaryState<CrosshairLength?> toolRequestedCrosshairLength,
            IReadOnlyState<ScrollDirection> scrollInteractionDirection,
            IReadOnlyState<ScrollInteractionMode> scrollInteractionMode,
            IReadOnlyState<bool> powerScrollEnabled,
            IReadOnlyState<ScrollMode> scrollMode,
            IReadOnlyState<Bounds3> volumeBounds,
            IReadOnlyState<Bounds3> erodedVolumeBounds,
            Dispatcher dispatcher,
            ITimer velocityScrollTimer,
            IFrameOfReference frameOfReference)
            : base(
                    pointOfInterest,
                    viewDirection,
                    pixelsPerMM,
                    scrollInteractionDirection,
                    scrollInteractionMode,
                    powerScrollEnabled,
                    scrollMode,
                    dispatcher,
                    velocityScrollTimer,
                    frameOfReference)
        {
            PreconditionHelper.CheckNotNull(voxelSpacedScrollPositions, "voxelSpacedScrollPositions");
            PreconditionHelper.CheckNotNull(slabThicknessMm, "slabThicknessMm");
            PreconditionHelper.CheckNotNull(voxelDimensionMM, "voxelDimensionMM");
            PreconditionHelper.CheckNotNull(volumeToPatient, "volumeToPatient");
            PreconditionHelper.CheckNotNull(toolRequestedCrosshairLength, "toolRequestedCrosshairLength");
            PreconditionHelper.CheckNotNull(volumeBounds, "volumeBounds");
            PreconditionHelper.CheckNotNull(erodedVolumeBounds, "erodedVolumeBounds");

            _toolRequestedCrosshairLength = toolRequestedCrosshairLength;
            _unitScrollStepSize = voxelDimensionMM;
            _volumeToPatient = volumeToPatient;
            _volumeBounds = volumeBounds;
            _erodedVolumeBounds = erodedVolumeBounds;

            // The third input is 1 minus the overlap, so the default 0.2 overlap passes 0.8.
            _slabScrollStepSize = new DerivedScrollStepSize(
                _unitScrollStepSize,
                slabThicknessMm,
                ScrollOverlap.Derived(overlap => (1.0 - overlap)));

            // PointOfInterest and ViewDirection come from the base class, whose constructor has
            // already run before this body.
            _slabSpacedScrollPositions = new DerivedScrollPositions(
                PointOfInterest,
                _slabScrollStepSize,
                _erodedVolumeBounds,
                ViewDirection,
                _volumeToPatient);

            _unitSpacedScrollPositions = voxelSpacedScrollPositions;

            // Transform33 maps the bounds dimensions without translation, and the magnitude gives
            // the patient-space diagonal; dimensions (100, 100, 100) under identity give about
            // 173.2 mm.
            _largestPossibleScrollMM = new DelegateDerivedState<Matrix44, Bounds3, double>(_volumeToPatient, _volumeBounds, (transform, bounds) => transform.Transform33(bounds.Dimensions).Magnitude());

            _eventLogger = EventLogger.Instance();
        }

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            // Records every imperative event, including those passed on to the base class.
            _eventLogger.Add(new DetailedEvent("MprScrollOverlay.OnImperativeEventInternal",""));
            if (tool == CommonTools.JumpToStart)
            {
                // Second is the largest signed distance along the view direction, so this moves to
                // the far extreme of the eroded bounds.
                ScrollByDistance(GetDistancesToVolumeExtremes(_erodedVolumeBounds.Value).Second);
            }
            else if (tool == CommonTools.JumpToEnd)
            {
                // First is the smallest signed distance, the near extreme.
                ScrollByDistance(GetDistancesToVolumeExtremes(_erodedVolumeBounds.Value).First);
            }
            else if (tool == CommonTools.JumpToMiddle)
            {
                var distances = GetDistancesToVolumeExtremes(_erodedVolumeBounds.Value);
                double closestIntersect = distances.First;
                double farthestIntersect = distances.Second;
                // With extremes -40 and 60 this scrolls by -40 + 50 = 10, the centre of the eroded
                // extent; the move still passes through the constraint in ScrollByDistance.
                ScrollByDistance(closestIntersect + (farthestIntersect - closestIntersect) / 2.0);
            }
            else
            {
                // Other tools go to the base class, and its return value is passed back.
                return base.OnImperativeEventInternal(tool);
            }

            return true;
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);

            if (IsMouseCaptured)
            {
                // Only these four scroll tools enlarge the crosshair; other tools leave its length
                // unchanged.
                if (tool.Id == ToolIds.Scroll ||
                    tool.Id == ToolIds.ScrollSlab ||
                    tool.Id == ToolIds.ClickScroll ||
                    tool.Id == ToolIds.ClickScrollSlab)
                {
                    // boost up the size of the MPR crosshair while scroll is active
                    _toolRequestedCrosshairLength.Value = CrosshairLength.Normal;
                }
            }
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);

            // While a restore delegate is running, it resets the length after its delay instead.
            if (!_restoreCrosshairDelegateRunning)
            {
                _toolRequestedCrosshairLength.Value = null;
            }
        }

        protected override void ScrollByDistance(double distanceAlongNormal)
        {
            // Get the distance needed to prevent scrolling into empty space
            double constrainedDistanceAlongNormal = ConstrainScrollToData(distanceAlongNormal);

            // The base class receives the already constrained distance, so the jump tools and
            // power scrolling are bounded as well.
            base.ScrollByDistance(constrainedDistanceAlongNormal);
        }

        protected override void PowerScrollByDistance(double distanceAlongNormal)
        {
            ScrollByDistance(distanceAlongNormal);

            // Only proportional mode enlarges the crosshair and schedules its restoration.
            if (CachedScrollMode == ScrollMode.Proportional)
            {
                lock (_crosshairRestoreLock)
                {
                    // Wakes the waiting delegate; its Wait returns true and it waits a full delay
                    // again, so the timer restarts from the latest scroll.
                    if (_restoreCrosshairDelegateRunning)
                    {
                        // delegate will still time out and do thinks, just wake him up and let him adjust his timeout.
                        Monitor.Pulse(_crosshairRestoreLock);
                    }
                    else
                    {
                        // prepare to restore crosshair to size it was before scrolling
                        _toolRequestedCrosshairLength.Value = CrosshairLength.Normal;

                        // set up delegate to handle crosshair restoration
                        Action restoreCrosshairDelegate = RestoreCrosshairLengthAfterDelay;
                        // Runs the restore on a thread-pool thread, with EndInvoke as the
                        // completion callback. The flag is set while the lock is still held, so
                        // the delegate cannot take the lock before the flag is true.
                        restoreCrosshairDelegate.BeginInvoke(restoreCrosshairDelegate.EndInvoke, null);

                        // Now that the delegate is running it manages restoration, not OnEndActive
                        _restoreCrosshairDelegateRunning = true;
                    }
                }
            }
        }

        private void RestoreCrosshairLengthAfterDelay()
        {
            try
            {
                lock (_crosshairRestoreLock)
                {
                    // wait until timeout; a Monitor.Pulse restarts the wait
                    bool pulsed;
                    // Monitor.Wait releases the lock while waiting and returns true if pulsed. The
                    // loop therefore ends only after a full delay with no pulse.
                    do
                    {
                        pulsed = Monitor.Wait(_crosshairRestoreLock, _CrosshairDelayInMilliseconds);
                    }
                    while (pulsed);

                    // This runs on a worker thread, so the reset is posted to the dispatcher that
                    // owns the state.
                    Dispatcher dispatcher = ((IDispatcherObject)_toolRequestedCrosshairLength).Dispatcher;
                    dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new Action(() => _toolRequestedCrosshairLength.Value = null));

                    // Cleared under the lock so that the next proportional power scroll starts a
                    // new delegate.
                    _restoreCrosshairDelegateRunning = false;
                }
            }
            catch (Exception ex)
            {
                _Log.Fatal("Unhandled exception in ScrollOverlay.RestoreCrosshairLengthAfterDelay:");
                _Log.Fatal(ex);
                // Rethrown after logging, so EndInvoke in the completion callback sees the
                // exception.
                throw;
            }
        }

        private double ConstrainScrollToData(double scrollDistance)
        {
            // A near-zero request is treated as no scroll, so sign tests are never made on noise.
            if (Math.Abs(scrollDistance) < Valvaren.Hrs.Helpers.SingleEpsilon)
            {
                return 0.0;
            }

            // Volume and Eroded volume will have the same intersecting half planes when scrolls do not push
            // either of them outside of the half plane.
            // Therefore distance results will produce the same sign.
            Pair<double> volumeBoundDistances = GetDistancesToVolumeExtremes(_volumeBounds.Value);
            double closestVolumeDistance = volumeBoundDistances.First;
            double farthestVolumeDistance = volumeBoundDistances.Second;

            // If the current plane does not intersect the volume, allow the scroll unchanged
            if (Math.Sign(closestVolumeDistance) == Math.Sign(farthestVolumeDistance))
            {
                // Both extremes on the same side, for example 5 and 80, mean the plane lies
                // outside the volume, so the scroll is left free. A zero extreme has sign 0 and
                // counts as intersecting.
                return scrollDistance;
            }

            // From here on, the plane intersects the full volume.
            Pair<double> erodedBoundDistances = GetDistancesToVolumeExtremes(_erodedVolumeBounds.Value);
            double closestErodedDistance = erodedBoundDistances.First;
            double farthestErodedDistance = erodedBoundDistances.Second;

            // If the current half-plane does intersect the eroded volume bounds and the scroll would end up
            // pushing the scroll plane out of the volume bounds, cancel the scroll.
            if (Math.Sign(closestErodedDistance) == Math.Sign(farthestErodedDistance) &&
                Math.Sign(scrollDistance) != Math.Sign(closestErodedDistance))
            {
                // Example: eroded extremes 3 and 50 with a scroll of -2 give 0. A scroll of 10
                // would reach the clamp and pass as 10, while 1 would be raised to 3.
                return 0.0;
            }

            // Otherwise, constrain the eroded bounds.
            return Valvaren.Hrs.Helpers.Clamp(scrollDistance, closestErodedDistance, farthestErodedDistance);
        }

        /// <summary>
        /// Returns the smallest and largest signed distances from the point of interest to the
        /// bounds nodes along the view direction. Nodes are first mapped into patient space.
        /// </summary>
        private Pair<double> GetDistancesToVolumeExtremes(Bounds3 volumeBounds)
        {
            // The direction is normalized so the extents do not depend on the length of the stored
            // view direction.
            Vector3 normalizedViewDirection = ViewDirection.Value.Normalize();

            Matrix44 volumeToPatient = _volumeToPatient.Value;

            // Set distances to infinites as extremes
            double closestDistance = Double.PositiveInfinity;
            // Starts from infinities so the first node sets both values; with no nodes the pair
            // stays (+infinity, -infinity).
            double farthestDistance = Double.NegativeInfinity;

            // Find closes and farthest extreme
            foreach (Vector3 voxelPosition in volumeBounds.Nodes())
            {
                // Find a voxel point in patient space
                Vector3 newCenter = volumeToPatient.Transform(voxelPosition);

                // Find the vector from the point of interest to the voxel point
                Vector3 originToVoxel = newCenter.Subtract(PointOfInterest.Value);

                // Project that distance vector onto the view direction
                var distance = originToVoxel.ExtentInDirection(normalizedViewDirection);

                closestDistance = Math.Min(distance, closestDistance);
                farthestDistance = Math.Max(distance, farthestDistance);
            }

            // Snaps a near-zero extreme to exactly 0 so the Math.Sign tests in
            // ConstrainScrollToData treat a plane through a corner consistently.
            if (Math.Abs(closestDistance) < Valvaren.Hrs.Helpers.SingleEpsilon)
            {
                closestDistance = 0.0;
            }

            if (Math.Abs(farthestDistance) < Valvaren.Hrs.Helpers.SingleEpsilon)
            {
                farthestDistance = 0.0;
            }

            // First holds the minimum and Second holds the maximum, the order that callers rely
            // on.
            return new Pair<double>(closestDistance, farthestDistance);
        }
    }
}
