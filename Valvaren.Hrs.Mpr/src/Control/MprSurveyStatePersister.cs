/*
 * Captures an MPR view's current state into a single saved MprViewState and later writes it back.
 * Save with no arguments reads each state into a new MprViewState and stores it. Restore reads the
 * stored value back into its parts in this order: LUT, projection mode and slab thickness; then
 * primary orientation; then the linked-state mutator; and finally crosshair length. The class
 * holds no snapshot itself, because everything lives in the injected saved-state object.
 */
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Mpr.Control
{
    public class MprSurveyStatePersister : ISurveyStatePersister
    {
        /// <summary>
        /// Dependencies are only stored here; nothing is read from them until Save or Restore is
        /// called.
        /// </summary>
        public MprSurveyStatePersister(
            IReadWriteState<MprViewState> savedSurveyState,
            ILinkedStateMutator linkedStateMutator,
            IReadOnlyState<Vector3> intersectionPoint,
            IReadOnlyState<Matrix44> patientRotation,
            IReadOnlyState<double> imageRotation,
            IReadOnlyState<Vector3> pan,
            IReadWriteState<Lut> lut,
            IReadWriteState<double> slabThickness,
            IReadWriteState<ProjectionMode> projectionMode,
            IReadWriteState<Orientation> primaryOrientation,
            IReadWriteState<CrosshairLength?> modeRequestedCrosshairLength,
            IReadOnlyState<Vector3> invariantViewpoint,
            IReadWriteState<bool> viewHasBeenShownOrHasMatchedAnatomyOfShownView,
            IReadOnlyState<double> zoomImageMMToViewMM,
            IReadOnlyState<Zoom> zoom
            )
        {
            PreconditionHelper.CheckNotNull(savedSurveyState, "savedSurveyState");
            PreconditionHelper.CheckNotNull(linkedStateMutator, "linkedStateMutator");
            PreconditionHelper.CheckNotNull(intersectionPoint, "intersectionPoint");
            PreconditionHelper.CheckNotNull(patientRotation, "patientRotation");
            PreconditionHelper.CheckNotNull(imageRotation, "imageRotation");
            PreconditionHelper.CheckNotNull(pan, "pan");
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(slabThickness, "slabThickness");
            PreconditionHelper.CheckNotNull(primaryOrientation, "primaryOrientation");
            PreconditionHelper.CheckNotNull(modeRequestedCrosshairLength, "modeRequestedCrosshairLength");
            PreconditionHelper.CheckNotNull(invariantViewpoint, "invariantViewpoint");
            PreconditionHelper.CheckNotNull(viewHasBeenShownOrHasMatchedAnatomyOfShownView, "viewHasBeenShownOrHasMatchedAnatomyOfShownView");
            PreconditionHelper.CheckNotNull(zoomImageMMToViewMM, "zoomImageMMToViewMM");
            PreconditionHelper.CheckNotNull(zoom, "zoom");

            _savedSurveyState = savedSurveyState;
            _intersectionPoint = intersectionPoint;
            _patientRotation = patientRotation;
            _imageRotation = imageRotation;
            _pan = pan;
            _lut = lut;
            _slabThickness = slabThickness;
            _projectionMode = projectionMode;
            _primaryOrientation = primaryOrientation;
            _modeRequestedCrosshairLength = modeRequestedCrosshairLength;
            _invariantViewpoint = invariantViewpoint;
            _viewHasBeenShownOrHasMatchedAnatomyOfShownView = viewHasBeenShownOrHasMatchedAnatomyOfShownView;
            _zoomImageMMToViewMM = zoomImageMMToViewMM;
            _zoom = zoom;

            _linkedStateMutator = linkedStateMutator;
        }

        /// <summary>
        /// Replaces any earlier saved state; only one snapshot is kept.
        /// </summary>
        public virtual void Save(MprViewState state)
        {
            _savedSurveyState.Value = state;
        }

        /// <summary>
        /// The Save overload with no arguments snapshots the current values. The fields are passed
        /// in the order the MprViewState constructor takes them, which differs from the
        /// constructor's parameter order here.
        /// </summary>
        public virtual void Save()
        {
            Save(new MprViewState(
                _intersectionPoint.Value,
                _patientRotation.Value,
                _primaryOrientation.Value,
                _viewHasBeenShownOrHasMatchedAnatomyOfShownView.Value,
                _zoomImageMMToViewMM.Value,
                _zoom.Value,
                _pan.Value,
                _imageRotation.Value,
                _invariantViewpoint.Value,
                false,
                _lut.Value,
                _slabThickness.Value,
                _projectionMode.Value,
                _modeRequestedCrosshairLength.Value
                ));
        }

        /// <summary>
        /// After setting the new state, we need to invalidate the entire view (unconditionally).
        /// </summary>
        public virtual void Restore()
        {
            // Reads the last value stored by either Save overload.
            var newState = _savedSurveyState.Value;
            // LUT, projection mode and slab thickness are written straight to their states. Slab
            // thickness is stored as saved and not sent through a slab thickness mutator again.
            SetIntraGroupSynchronizedState(newState);
            MprOrientationHandler.SetPrimaryOrientation(_primaryOrientation, newState.PrimaryOrientation);
            // Identity is passed as the transform, so the saved state is applied without any
            // registration offset.
            _linkedStateMutator.UpdateFromLinkedView(newState, Matrix44.Identity);
            // Crosshair length is restored last, after the linked-state update.
            _modeRequestedCrosshairLength.Value = newState.CrosshairLength;
        }

        /// <summary>
        /// Copies the settings that are shared within a view group from a saved state into the live
        /// states.
        /// </summary>
        private void SetIntraGroupSynchronizedState(MprViewState state)
        {
            _lut.Value = state.Lut;
            _projectionMode.Value = state.ProjectionMode;
            _slabThickness.Value = state.SlabThickness;
        }

        private readonly IReadWriteState<MprViewState> _savedSurveyState;
        private readonly ILinkedStateMutator _linkedStateMutator;
        private readonly IReadOnlyState<Vector3> _intersectionPoint;
        private readonly IReadOnlyState<Matrix44> _patientRotation;
        private readonly IReadOnlyState<double> _imageRotation;
        private readonly IReadOnlyState<Vector3> _pan;
        private readonly IReadWriteState<Lut> _lut;
        private readonly IReadWriteState<double> _slabThickness;
        private readonly IReadWriteState<ProjectionMode> _projectionMode;
        private readonly IReadWriteState<Orientation> _primaryOrientation;
        private readonly IReadWriteState<CrosshairLength?> _modeRequestedCrosshairLength;
        private readonly IReadOnlyState<Vector3> _invariantViewpoint;
        private readonly IReadWriteState<bool> _viewHasBeenShownOrHasMatchedAnatomyOfShownView;
        private readonly IReadOnlyState<double> _zoomImageMMToViewMM;
        private readonly IReadOnlyState<Zoom> _zoom;
    }
}
