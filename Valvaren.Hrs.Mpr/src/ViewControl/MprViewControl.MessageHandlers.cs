/*
 * Builds every message handler and previewer of the MPR view and stores each in a field of this
 * partial class, from the view context's cached states, the transform manager and the mutators
 * passed in. A few helpers are made once here and handed to several handlers, so those handlers
 * change the same state through one object: the slab thickness mutator, the triangulation mode
 * mutator and zoomToFit. Construction order follows the constructor arguments: the mutators before
 * the handlers that take them, _linkedStateHandler before _mprViewInitializationHandler, and
 * _linkedViewsMutator before the registration mutator and handler.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.Mpr.Transform;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.ViewControl
{
    /// <summary>
    /// The handlers the MPR view's message receivers attach, built from the mutators, states and
    /// overlays the constructor made. As with the overlays, the oblique, triangulate/survey and
    /// slab thickness handlers exist only with an MPR licence; without one their messages are
    /// never subscribed.
    /// </summary>
    public partial class MprViewControl
    {
        private void CreateMessageHandlers(ViewPresentationAndCooperativeSizeAndVisibility viewPresentationAndSize,
            ZoomAndImageToViewScaleFactors scaleFactors, MprKeyViewStateMutator keyViewStateMutator, MprSurveyStatePersister surveyStatePersister)
        {
            // Derived from the view-to-patient transform; only the linked scroll handler uses it
            // here, together with the angle tolerance below, to compare its own viewing direction
            // with that of a scroll it receives.
            var viewDirection = new DerivedViewDirection(_transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace));
            // Planes count as parallel within the angle tolerance annotations use for coplanarity.
            var linkScrollAngleTolerance = ConstantState.Create(AnnotationTolerances.AngleInRadians);
            // Bounded by the context's maximum slab thickness and by the voxel size read from the
            // volume properties. One instance goes to the linked state handler, the initialization
            // handler and, with a licence, the slab thickness handler, so all of them change
            // CachedViewContext.SlabThicknessMm through the same limits.
            var slabThicknessMutator = new MprSlabThicknessMutator(CachedViewContext.SlabThicknessMm, CachedViewContext.MaximumSlabThickness,
                _volumeProperties.Derived(vp => vp.VoxelDimensionMM));
            // Shared by the linked state, key view state and licensed triangulate/survey handlers,
            // all of which switch _triangulationMode through it.
            var triangulationModeMutator = new TriangulationModeMutator(_triangulationMode, CachedViewContext.ModeRequestedCrosshairLength);
            // Zooms without telling linked views, then centres: fitting one view does not refit
            // the others.
            var zoomModeAndImageToViewMutator = new UncommunicativeZoomModeAndImageToViewMutator(
                _imageMMToViewMMStateChangeMessageRelay.SuppressStateChangeMessages, _zoomMutator);
            // Fits with the zoom mutator that suppresses state change messages and with the fit
            // scale from scaleFactors. The initialization, patient orientation and MPR orientation
            // handlers all use this one instance, whereas _zoomToFitHandler below takes the
            // mutator itself.
            var zoomToFit = new ZoomToFitImage(zoomModeAndImageToViewMutator, _transformManager, scaleFactors.ZoomToFitImageMMToViewMM);

            // Receives the message source factory and the view's states rather than their values,
            // so what it reads is whatever those states hold when it runs, not their values at
            // construction.
            _mprViewStatePreviewer = new MprViewStatePreviewer(CreateMessageSource, _frameOfReference.ID, CachedViewContext.PointOfInterest,
                CachedViewContext.Orientation, _triangulationMode, CachedViewContext.PrimaryOrientation,
                viewPresentationAndSize.ZoomScaleFactorIsFromShownView, scaleFactors.ZoomImageMMToViewMM, CachedViewContext.Zoom,
                CachedViewContext.ImagePan, CachedViewContext.ImageRotation, _transformManager.InvariantViewpoint, CachedViewContext.Lut,
                CachedViewContext.SlabThicknessMm, CachedViewContext.ProjectionMode, CachedViewContext.ModeRequestedCrosshairLength, _savedSurveyState);
            // Must be built before the initialization handler, which takes it as an argument.
            // _displayProtocolContextMutator fills two parameters, as the transform manager does
            // in several handlers below.
            _linkedStateHandler = new LinkedStateHandler(_registrationTransforms, _viewType, _triangulationMode, CachedViewContext.Lut,
                CachedViewContext.ProjectionMode, slabThicknessMutator, triangulationModeMutator, _linkedStateMutator, surveyStatePersister,
                _transformManager, _displayProtocolContextMutator, _displayProtocolContextMutator);
            // Gets the group filter, not the view filter, and _transformManager for four separate
            // parameters.
            _mprViewInitializationHandler = new MprViewInitializationHandler(_messageFilters.ThisGroup, _volume,
                _transformManager.DefaultIntersectionPoint, _transformManager, _transformManager, _transformManager, _transformManager,
                slabThicknessMutator, _linkedStateHandler, _viewType, CachedViewContext.Lut, CachedViewContext.ProjectionMode, _volumeProperties,
                CachedViewContext.ClippedVolumeBoundsInVolume, CachedViewContext.ShowClippedVolumeBounds, zoomToFit);
            _annotationHandlers = new AnnotationMessageHandlers(_volume, CachedViewContext.FocusedAnnotationId, CreateMessageSource);

            // Built first because the registration mutator below needs it.
            _linkedViewsMutator = new LinkedViewsMutator(UncachedDisplayProtocolContext);
            // One object fills two fields: _registrationMutator to change registration and
            // _registrationChecker to query it; the registration handler then receives the same
            // object in both roles.
            var registrationMutator = new RegistrationMutator(UncachedDisplayProtocolContext.LinkedViews, _linkedViewsMutator);
            _registrationMutator = registrationMutator;
            _registrationChecker = registrationMutator;
            _registrationHandler = new RegistrationHandler(_registrationMutator, _registrationChecker, _canRegisterAll, _isRegistrationAmbiguous);
            _registrationPreviewer = new RegistrationPreviewer(CreateMessageSource, CachedViewContext.Id, _viewLinkId, Linked,
                new ObjectWithNotifyingPropertyAdapter<IViewContextMpr, SelectionState>(CachedViewContext, "SelectionState"),
                viewPresentationAndSize.IsShownState, _frameOfReference, CachedViewContext.Orientation, CachedViewContext.PointOfInterest,
                _triangulationMode);

            _viewSelectionHandler = new MprViewSelectionHandler(_displayProtocolContextMutator);
            _groupVrViewActiveHandler = new ViewActiveHandler(_messageFilters.ThisGroupVR, _vrViewIsActiveInGroup);
            _intersectionPointHandler = new IntersectionPointHandler(_messageFilters.ThisView, _messageFilters.ThisGroup, _registrationTransforms,
                Linked, _transformManager, _displayProtocolContextMutator, _displayProtocolContextMutator, _displayProtocolContextMutator, this);
            // Filters with ThisGroupMpr, whereas the SPR view's linked scroll handler uses
            // ThisGroup.
            _linkedScrollHandler = new LinkedScrollHandler(CreateMessageSource, _registrationTransforms, linkScrollAngleTolerance, viewDirection,
                CachedViewContext.PointOfInterest, _messageFilters.ThisGroupMpr, _transformManager);
            // Takes the non-communicating zoom mutator directly rather than zoomToFit, so a fit
            // request here also leaves linked views unchanged.
            _zoomToFitHandler = new MprZoomToFitHandler(zoomModeAndImageToViewMutator, _transformManager);
            _imagePanHandler = new ImagePanHandler(_transformManager);
            _orientationHandler = new MprPatientOrientationHandler(_registrationTransforms, _transformManager, zoomToFit);
            _vrResetViewHandler = new VRResetViewHandler(CachedViewContext.ShowClippedVolumeBounds, _volumeProperties,
                CachedViewContext.ClippedVolumeBoundsInVolume);
            _mprOrientationHandler = new MprOrientationHandler(CreateMessageSource, _messageFilters.ThisView, _registrationTransforms,
                _transformManager, _transformManager, _transformManager, _displayProtocolContextMutator, zoomToFit);
            _projectionModeHandler = new ProjectionModeHandler(CachedViewContext.ProjectionMode);
            _windowLevelHandler = new WindowLevelHandler(CachedViewContext.Lut);
            _keyViewStateHandler = new KeyViewStateMprHandler(_messageFilters.ThisView, _messageFilters.ThisGroup, _registrationTransforms,
                CachedViewContext.ProjectionMode, CachedViewContext.SlabThicknessMm, CachedViewContext.Lut, CachedViewContext.PrimaryOrientation,
                CachedViewContext.ClippedVolumeBoundsInVolume, keyViewStateMutator, triangulationModeMutator, _displayProtocolContextMutator,
                _displayProtocolContextMutator);
            // Uses the patient-to-volume transform, the opposite direction to the view-to-patient
            // one above, and both the shown and the mode-requested clipped volume bound flags.
            _clippedVolumeBoundsHandler = new ClippedVolumeBoundsHandler(
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.VolumeSpace),
                CachedViewContext.ClippedVolumeBoundsInVolume, CachedViewContext.ShowClippedVolumeBounds,
                CachedViewContext.ModeRequestedShowClippedVolumeBounds);

            // Without the licence these three fields are never assigned by this method.
            if (_licenses.HasMprLicense)
            {
                _triangulateSurveyHandler = new TriangulateSurveyHandler(_messageFilters.ThisView, _triangulationMode, _registrationTransforms,
                    CachedViewContext.PointOfInterest, surveyStatePersister, triangulationModeMutator, _transformManager, _transformManager,
                    _displayProtocolContextMutator, _displayProtocolContextMutator);
                _obliqueHandler = new ObliqueHandler(_messageFilters.ThisView, _messageFilters.ThisGroup, _registrationTransforms,
                    _transformManager, this, _displayProtocolContextMutator);
                _slabThicknessHandler = new SlabThicknessHandler(_messageFilters.ThisView, slabThicknessMutator, this);
            }
        }
    }
}
