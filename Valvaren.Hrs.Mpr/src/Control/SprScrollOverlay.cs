/*
 * Drives slice scrolling for this view and keeps the point of interest on real slice positions.
 * The constructor builds derived states from the valid positions, the slice spacing and the slab
 * thickness: a unit step, a slab step, unit- and slab-spaced position lists and a largest scroll
 * distance, which the base class reads through the overridden properties. In velocity mode,
 * PowerScrollByDistance adds small deltas and moves only in whole unit steps, keeping the
 * remainder for later calls. OnBeginActive and OnEndActive reset that remainder around each drag.
 * Jump tools go to fixed list positions, and ScrollToLocation snaps any target to the nearest
 * valid position.
 */
using System.Linq;
using System.Windows.Threading;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Logging;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.Control
{
    public class SprScrollOverlay : ScrollOverlayBase
    {
        private IReadOnlyState<double> _largestPossibleScrollMM;
        private IReadOnlyState<ImmutableCollection<Vector3>> _slabSpacedScrollPositions;
        /// <summary>
        /// True only while a mouse-captured drag in velocity mode is in progress.
        /// </summary>
        private bool _proportionalScrollActive;
        /// <summary>
        /// Scroll distance not yet used up by a whole unit step, kept between PowerScrollByDistance
        /// calls and held within plus or minus one slice spacing.
        /// </summary>
        private double _cumulativeDelta;

        private readonly IReadOnlyState<ImmutableCollection<Vector3>> _validScrollPositions;
        private readonly IReadOnlyState<ImmutableCollection<Vector3>> _unitSpacedScrollPositions;
        private readonly IReadOnlyState<double> _slabScrollStepSize;
        private readonly IReadOnlyState<double> _unitScrollStepSize;
        private readonly IEventLogger _eventLogger;


        public SprScrollOverlay(IReadOnlyState<ImmutableCollection<Vector3>> validScrollPositions, IReadOnlyState<double> sliceSpacingMM, IReadOnlyState<Vector3> pointOfInterest, 
            IReadOnlyState<Vector3> viewDirection, IReadOnlyState<double> slabThicknessMm, IReadOnlyState<double> pixelsPerMM, 
            IReadOnlyState<ScrollDirection> scrollInteractionDirection, IReadOnlyState<ScrollInteractionMode> scrollInteractionMode, 
            IReadOnlyState<bool> powerScrollEnabled, IReadOnlyState<ScrollMode> scrollMode, IReadOnlyState<double> maxAcquisitionDirectionVariance,
            Dispatcher dispatcher, ITimer velocityScrollTimer, IFrameOfReference frameOfReference) :
            base(pointOfInterest, viewDirection, pixelsPerMM, scrollInteractionDirection, scrollInteractionMode, powerScrollEnabled, scrollMode, dispatcher, velocityScrollTimer, frameOfReference)
        {
            PreconditionHelper.CheckNotNull(validScrollPositions, "validScrollPositions");
            PreconditionHelper.CheckNotNull(sliceSpacingMM, "sliceSpacingMM");
            PreconditionHelper.CheckNotNull(slabThicknessMm, "slabThicknessMm");
            PreconditionHelper.CheckNotNull(maxAcquisitionDirectionVariance, "maxAcquisitionDirectionVariance");
           
            _validScrollPositions = validScrollPositions;
            _unitScrollStepSize = sliceSpacingMM;
            // The third argument is the fraction 1 - spacing / thickness; with a 1.0 mm spacing
            // and a 5.0 mm slab it is 1 - 0.2 = 0.8.
            _slabScrollStepSize = new DerivedScrollStepSize(_unitScrollStepSize, slabThicknessMm, slabThicknessMm.Derived(thickness => 1.0 - (1.0 / thickness * _unitScrollStepSize.Value)));

            // Spacing times position count, so 1.0 mm spacing and 200 positions give 200 mm.
            _largestPossibleScrollMM = new DelegateDerivedState<double, ImmutableCollection<Vector3>, double>(sliceSpacingMM, validScrollPositions, (spacing, positions) => spacing * positions.Count);
            // Both lists start from the same valid positions; the unit list gets a constant 0.0
            // where the slab list gets the slab step size.
            _unitSpacedScrollPositions = new DerivedImageOnlyScrollPositions(validScrollPositions, PointOfInterest, viewDirection, _unitScrollStepSize, new ReadWriteState<double>(0.0), maxAcquisitionDirectionVariance);
            _slabSpacedScrollPositions = new DerivedImageOnlyScrollPositions(validScrollPositions, PointOfInterest, viewDirection, _unitScrollStepSize, _slabScrollStepSize, maxAcquisitionDirectionVariance);
            _eventLogger = EventLogger.Instance();
        }

        protected override void PowerScrollByDistance(double distanceAlongNormal)
        {
            double scrollDistance = distanceAlongNormal;
            if (CachedScrollMode == ScrollMode.Velocity)
            {
                // Partial deltas are added up so that slow input still reaches a whole step. With
                // 1.0 mm spacing, 0.4 then 0.3 give 0.7, which rounds to one step.
                _cumulativeDelta += distanceAlongNormal;
                scrollDistance = _cumulativeDelta;

                ImmutableCollection<Vector3> scrollPositions = _unitSpacedScrollPositions.Value;
                Vector3 pointOfInterest = PointOfInterest.Value;
                double unitSpacing = _unitScrollStepSize.Value;

                int unitScrollSteps = (int)System.Math.Round(scrollDistance / _unitScrollStepSize.Value);
                int indexOfCurrentPoint =  scrollPositions.IndexOf(pointOfInterest);
                // Clamping stops the index from leaving the list; at either end the destination is
                // the current point, so the move is zero.
                int unitStepDestinationIndex = (indexOfCurrentPoint + unitScrollSteps).Clamp(0, scrollPositions.Count - 1);
                Vector3 pointOfInterestAfterUnitScroll = scrollPositions[unitStepDestinationIndex];

                Vector3 errantDisplacement = pointOfInterestAfterUnitScroll - pointOfInterest;
                // The actual move is measured along the view direction, so the base scroll gets
                // the true slice offset rather than the rounded request.
                scrollDistance = errantDisplacement.ExtentInDirection(ViewDirection.Value.Normalize());
                // Only the unused remainder stays: a 0.7 mm total that moves 1.0 mm leaves -0.3
                // mm. The clamp keeps input pushed past an end from building up beyond one
                // spacing.
                _cumulativeDelta -= scrollDistance;
                _cumulativeDelta = _cumulativeDelta.Clamp(unitSpacing * -1, unitSpacing);
            }
            ScrollByDistance(scrollDistance);
        }

        protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            base.OnBeginActive(inputEvent, tool);
            // Any other start clears the remainder, so an earlier drag cannot carry over into this
            // one.
            if (IsMouseCaptured && CachedScrollMode == ScrollMode.Velocity)
            {
                _proportionalScrollActive = true;
            }
            else
            {
                _proportionalScrollActive = false;
                _cumulativeDelta = 0.0;
            }
        }

        protected override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);
            if (_proportionalScrollActive)
            {
                _proportionalScrollActive = false;
                _cumulativeDelta = 0.0;
            }
        }

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            _eventLogger.Add(new DetailedEvent("SprScrollOverlay.OnImperativeEventInternal", ""));
            // Start takes the last entry of the unit-spaced list and End takes the first,
            // following that list's order.
            if (tool == CommonTools.JumpToStart)
            {
                ScrollToPoint(_unitSpacedScrollPositions.Value.Last());
                return true;
            }
            else if (tool == CommonTools.JumpToEnd)
            {
                ScrollToPoint(_unitSpacedScrollPositions.Value.First());
                return true;
            }
            else if (tool == CommonTools.JumpToMiddle)
            {
                // Integer division picks the upper of two middles: 7 positions give index 3 and 8
                // give index 4.
                int middleIndex = _unitSpacedScrollPositions.Value.Count / 2;
                ScrollToPoint(_unitSpacedScrollPositions.Value.ElementAt(middleIndex));
                return true;
            }
            // Tools not handled here fall through to the base class, which decides the return
            // value.
            return base.OnImperativeEventInternal(tool);
        }

        protected override void ScrollToLocation(Vector3 newScrollLocation)
        {
            // The search starts from the first valid position with an infinite distance, so any
            // real position replaces it.
            Vector3 closestPositionInRange = _validScrollPositions.Value.First();
            double closestDistance = double.PositiveInfinity;

            foreach (Vector3 position in _validScrollPositions.Value)
            {
                double distance = position.Distance(newScrollLocation);
                // A strict comparison keeps the earliest position when two are equally close.
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPositionInRange = position;
                }
            }
            // The base class only ever receives a position from the valid list.
            base.ScrollToLocation(closestPositionInRange);
        }

        /// <summary>
        /// These overrides hand the derived states built in the constructor to the base class's
        /// scrolling logic.
        /// </summary>
        protected override IReadOnlyState<double> LargestPossibleScrollMM
        {
            get { return _largestPossibleScrollMM; }
        }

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
    }
}
