/*
 * Builds every message handler of the SPR view from the view context's cached states, the
 * transform manager and the zoom objects the caller supplies, with no licence check. Two fit
 * objects are kept apart: the initialization handler fits through zoomToFitOnInitialize, the
 * patient orientation handler through zoomToFit, and the zoom-to-fit handler through the bare
 * mutator. The slab thickness mutator, viewDirection and the angle tolerance are made once and
 * shared. Scrolling has three parts: _scrollPreviewer adds this view's plane to outgoing scroll
 * messages, while _sprScrollHandler and _linkedScrollHandler handle incoming ones.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Mpr.Control;

namespace Valvaren.Hrs.Mpr.ViewControl
{
    /// <summary>
    /// The handlers the SPR view's message receivers attach, built from the mutators and states
    /// the constructor made.
    /// </summary>
    public partial class SprViewControl
    {
        /// <param name="viewZoomModeAndImageToViewMutator">Zooms without telling linked views.</param>
        /// <param name="zoomToFitOnInitialize">Fits the image once its data is loaded (view initialization).</param>
        /// <param name="zoomToFit">Fits the image at once (a new patient orientation).</param>
        private void CreateMessageHandlers(IZoomModeAndImageToViewMutator viewZoomModeAndImageToViewMutator, IZoomToFit zoomToFitOnInitialize, IZoomToFit zoomToFit)
        {
            // Only the initialization handler uses this patient-to-view transform; viewDirection
            // below is derived from the opposite direction.
            var patientToView = _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace);
            var viewDirection = new DerivedViewDirection(_transformManager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace));
            // Planes count as parallel within the angle tolerance annotations use for coplanarity.
            var linkScrollAngleTolerance = ConstantState.Create(AnnotationTolerances.AngleInRadians);
            // Bounded by the smallest slice spacing, not by the voxel size as in the MPR view; the
            // initialization handler and the slab thickness handler share this one instance.
            var slabThicknessMutator = new SprSlabThicknessMutator(CachedViewContext.SlabThicknessMm, CachedViewContext.MaximumSlabThickness, _smallestSliceSpacingInMM);
            // Works through the patient-to-image transform; only the initialization handler uses
            // it.
            var intersectionPointAndPanMutator = new SprIntersectionPointAndPanMutator(_transformManager, _transformManager,
                _transformManager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ImageSpace));

            _sprViewInitializationHandler = new SprViewInitializationHandler(_volume, _transformManager.DefaultIntersectionPoint,
                intersectionPointAndPanMutator, _transformManager, _zoomMutator, _transformManager, CachedViewContext.SlabThicknessMm,
                slabThicknessMutator, CachedViewContext.Lut, CachedViewContext.ProjectionMode, CachedViewContext.Orientation,
                patientToView, CachedViewContext.ImageOrientation, _transformManager.GetPatientOrientationFromImageOrientation,
                zoomToFitOnInitialize);
            _zoomToFitHandler = new MprZoomToFitHandler(viewZoomModeAndImageToViewMutator, _transformManager);
            _imagePanHandler = new ImagePanHandler(_transformManager);
            _orientationHandler = new MprPatientOrientationHandler(_registrationTransforms, _transformManager, zoomToFit);
            _windowLevelHandler = new WindowLevelHandler(CachedViewContext.Lut);
            _projectionModeHandler = new ProjectionModeHandler(CachedViewContext.ProjectionMode);
            _slabThicknessHandler = new SlabThicknessHandler(_messageFilters.ThisView, slabThicknessMutator, this);
            _keyViewStateHandler = new KeyViewStateSprHandler(CachedViewContext.PointOfInterest, CachedViewContext.Viewpoint,
                CachedViewContext.ImagePan, CachedViewContext.ImageRotation, CachedViewContext.Zoom, CachedViewContext.ProjectionMode,
                CachedViewContext.SlabThicknessMm, CachedViewContext.Lut, _transformManager, _displayProtocolContextMutator);
            _annotationHandlers = new AnnotationMessageHandlers(_volume, CachedViewContext.FocusedAnnotationId, CreateMessageSource);
            _intersectionPointHandler = new IntersectionPointHandler(_messageFilters.ThisView, _messageFilters.ThisGroup,
                _registrationTransforms, Linked, _transformManager, _displayProtocolContextMutator, _displayProtocolContextMutator,
                _displayProtocolContextMutator, this);
            // Uses the same tolerance and viewDirection as the linked scroll handler, so both
            // treat a plane as parallel by the same test.
            _sprScrollHandler = new SprScrollHandler(_registrationTransforms, linkScrollAngleTolerance, viewDirection, _transformManager);
            // Filters with ThisGroup, whereas the MPR view's handler uses ThisGroupMpr.
            _linkedScrollHandler = new LinkedScrollHandler(CreateMessageSource, _registrationTransforms, linkScrollAngleTolerance,
                viewDirection, CachedViewContext.PointOfInterest, _messageFilters.ThisGroup, _transformManager);
            // Reads _viewPlane each time a scroll is previewed, so a plane set after construction
            // is still the one attached.
            _scrollPreviewer = new ScrollPreviewer(CreateMessageSource, _viewPlane);
        }
    }
}
