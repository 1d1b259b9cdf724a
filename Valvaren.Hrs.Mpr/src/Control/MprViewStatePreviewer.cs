/*
 * Captures the current MPR view settings and attaches them to an outgoing message. The constructor
 * keeps references to live read-only states rather than their values. Each call to
 * AddMprViewStateExtension therefore reads whatever the states hold at that moment and builds an
 * MprViewState from them. It then adds an MprViewStateExtension carrying that state, the frame of
 * reference id and the saved survey state. Nothing is cached between calls, so two calls made
 * around a state change produce different snapshots.
 */
using System;
using JetBrains.Annotations;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Message;

namespace Valvaren.Hrs.Mpr.Control
{
    public class MprViewStatePreviewer
    {
        /// <summary>
        /// The factory is invoked once per AddMprViewStateExtension call, not at construction.
        /// </summary>
        private readonly Func<MessageSource> _createMessageSource;
        /// <summary>
        /// The frame of reference id is fixed for the life of the previewer and goes into every
        /// extension this instance adds.
        /// </summary>
        private readonly string _frameOfReferenceId;
        private readonly IReadOnlyState<Vector3> _pointOfInterest;
        private readonly IReadOnlyState<Matrix44> _patientRotation;
        private readonly IReadOnlyState<bool> _triangulated;
        private readonly IReadOnlyState<Orientation> _orientation;
        private readonly IReadOnlyState<bool> _viewHasBeenShownOrHasMatchedAnatomyOfShownView;
        private readonly IReadOnlyState<double> _zoomImageMMToViewMM;
        private readonly IReadOnlyState<Zoom> _zoom;
        private readonly IReadOnlyState<Vector3> _pan;
        private readonly IReadOnlyState<double> _imageRotation;
        private readonly IReadOnlyState<Vector3> _invariantViewpoint;
        private readonly IReadOnlyState<Lut> _lut;
        private readonly IReadOnlyState<double> _slabThickness;
        private readonly IReadOnlyState<ProjectionMode> _projectionMode;
        private readonly IReadOnlyState<CrosshairLength?> _modeRequestedCrosshairLength;
        /// <summary>
        /// A saved MprViewState that travels alongside the live snapshot; like the others, it is
        /// read at call time.
        /// </summary>
        private readonly IReadOnlyState<MprViewState> _savedSurveyState;

        public MprViewStatePreviewer(Func<MessageSource> createMessageSource,
                                     string frameOfReferenceId,
                                     IReadOnlyState<Vector3> pointOfInterest,
                                     IReadOnlyState<Matrix44> patientRotation,
                                     IReadOnlyState<bool> triangulated,
                                     IReadOnlyState<Orientation> orientation,
                                     IReadOnlyState<bool> viewHasBeenShownOrHasMatchedAnatomyOfShownView,
                                     IReadOnlyState<double> zoomImageMMToViewMM,
                                     IReadOnlyState<Zoom> zoom,
                                     IReadOnlyState<Vector3> pan,
                                     IReadOnlyState<double> imageRotation,
                                     IReadOnlyState<Vector3> invariantViewpoint,
                                     IReadOnlyState<Lut> lut,
                                     IReadOnlyState<double> slabThickness,
                                     IReadOnlyState<ProjectionMode> projectionMode,
                                     IReadOnlyState<CrosshairLength?> modeRequestedCrosshairLength,
                                     IReadOnlyState<MprViewState> savedSurveyState)
        {
            PreconditionHelper.CheckNotNull(createMessageSource, "createMessageSource");
            // An empty id is rejected as well as a null one, and both raise ArgumentNullException.
            if(string.IsNullOrEmpty(frameOfReferenceId))
            {
                throw new ArgumentNullException("frameOfReferenceId");
            }
            PreconditionHelper.CheckNotNull(pointOfInterest, "pointOfInterest");
            PreconditionHelper.CheckNotNull(patientRotation, "patientRotation");
            PreconditionHelper.CheckNotNull(triangulated, "triangulated");
            PreconditionHelper.CheckNotNull(orientation, "orientation");
            PreconditionHelper.CheckNotNull(viewHasBeenShownOrHasMatchedAnatomyOfShownView,
                                            "viewHasBeenShownOrHasMatchedAnatomyOfShownView");
            PreconditionHelper.CheckNotNull(zoomImageMMToViewMM, "zoomImageMMToViewMM");
            PreconditionHelper.CheckNotNull(zoom, "zoom");
            PreconditionHelper.CheckNotNull(pan, "pan");
            PreconditionHelper.CheckNotNull(imageRotation, "imageRotation");
            PreconditionHelper.CheckNotNull(invariantViewpoint, "invariantViewpoint");
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(slabThickness, "slabThickness");
            PreconditionHelper.CheckNotNull(projectionMode, "projectionMode");
            PreconditionHelper.CheckNotNull(projectionMode, "projectionMode");
            PreconditionHelper.CheckNotNull(modeRequestedCrosshairLength, "modeRequestedCrosshairLength");
            PreconditionHelper.CheckNotNull(savedSurveyState, "savedSurveyState");

            _createMessageSource = createMessageSource;
            _frameOfReferenceId = frameOfReferenceId;
            _pointOfInterest = pointOfInterest;
            _patientRotation = patientRotation;
            _triangulated = triangulated;
            _orientation = orientation;
            _viewHasBeenShownOrHasMatchedAnatomyOfShownView = viewHasBeenShownOrHasMatchedAnatomyOfShownView;
            _zoomImageMMToViewMM = zoomImageMMToViewMM;
            _zoom = zoom;
            _pan = pan;
            _imageRotation = imageRotation;
            _invariantViewpoint = invariantViewpoint;
            _lut = lut;
            _slabThickness = slabThickness;
            _projectionMode = projectionMode;
            _modeRequestedCrosshairLength = modeRequestedCrosshairLength;
            _savedSurveyState = savedSurveyState;
        }

        /// <summary>
        /// The message must not be null. The source is created first, then the snapshot. If the
        /// lookup table state holds null at that moment, the MprViewState constructor throws
        /// ArgumentNullException and no extension is added.
        /// </summary>
        public void AddMprViewStateExtension([NotNull] IMessage message)
        {
            var source = _createMessageSource();
            // The argument order differs from the field order: the triangulated flag comes after
            // the invariant viewpoint to match the MprViewState constructor. The Zoom value is
            // passed whole, and that constructor splits it.
            var mprViewState = new MprViewState(_pointOfInterest.Value,
                                                _patientRotation.Value,
                                                _orientation.Value,
                                                _viewHasBeenShownOrHasMatchedAnatomyOfShownView.Value,
                                                _zoomImageMMToViewMM.Value,
                                                _zoom.Value,
                                                _pan.Value,
                                                _imageRotation.Value,
                                                _invariantViewpoint.Value,
                                                _triangulated.Value,
                                                _lut.Value,
                                                _slabThickness.Value,
                                                _projectionMode.Value,
                                                _modeRequestedCrosshairLength.Value);
            // The same source object fills both of the extension's first two parameters.
            message.AddExtension(new MprViewStateExtension(source,
                                                           source,
                                                           _frameOfReferenceId,
                                                           mprViewState,
                                                           _savedSurveyState.Value));
        }
    }
}
