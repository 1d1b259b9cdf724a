/*
 * Applies an IViewStateMpr to this MPR view by pushing each part of it into its own mutator. The
 * constructor requires all seven collaborators to be non-null. UpdateKeyViewState then sets the
 * intersection point, oblique, viewpoint, pan, image rotation and zoom in that order. Each
 * per-orientation entry is picked by the view's current primary orientation.
 */
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Mpr.Transform
{
    public class MprKeyViewStateMutator : IKeyViewStateMutator
    {
        private readonly IZoomModeAndFactorAboutPointMutator _zoomMutator;
        /// <summary>
        /// Current primary orientation of this view; it selects which per-orientation entry of the
        /// incoming state is applied.
        /// </summary>
        private readonly IReadOnlyState<Orientation> _primaryOrientation;
        private readonly IIntersectionPointMutator _intersectionPointMutator;
        private readonly IObliqueMutator _obliqueMutator;
        private readonly IViewpointMutator _viewpointMutator;
        private readonly IPanMutator _imagePanMutator;
        private readonly IImageRotationMutator _imageRotationMutator;

        public MprKeyViewStateMutator(IReadOnlyState<Orientation> primaryOrientation, 
            IZoomModeAndFactorAboutPointMutator zoomMutator, 
            IIntersectionPointMutator intersectionPointMutator,
            IObliqueMutator obliqueMutator,
            IViewpointMutator viewpointMutator,
            IPanMutator imagePanMutator,
            IImageRotationMutator imageRotationMutator)
        {
            PreconditionHelper.CheckNotNull(primaryOrientation, "primaryOrientation");
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(intersectionPointMutator, "intersectionPointMutator");
            PreconditionHelper.CheckNotNull(obliqueMutator, "obliqueMutator");
            PreconditionHelper.CheckNotNull(viewpointMutator, "viewpointMutator");
            PreconditionHelper.CheckNotNull(imagePanMutator, "imagePanMutator");
            PreconditionHelper.CheckNotNull(imageRotationMutator, "imageRotationMutator");
            _zoomMutator = zoomMutator;
            _primaryOrientation = primaryOrientation;
            _intersectionPointMutator = intersectionPointMutator;
            _obliqueMutator = obliqueMutator;
            _viewpointMutator = viewpointMutator;
            _imagePanMutator = imagePanMutator;
            _imageRotationMutator = imageRotationMutator;
        }

        #region Implementation of IKeyViewStateMutator

        public void UpdateKeyViewState(IViewStateMpr viewState, Matrix44 patientToLinkedPatient)
        {
            // Read once so that every indexed lookup below uses the same orientation, even if the
            // state changes while the mutators run.
            var primaryOrientation = _primaryOrientation.Value;
            
            // The point of interest and the oblique receive patientToLinkedPatient, as does the
            // zoom further down; viewpoint, pan and rotation are applied without it.
            _intersectionPointMutator.SetIntersectionPoint(viewState.PointOfInterest, patientToLinkedPatient);
            // The image rotation for the primary orientation goes into SetOblique and is also set
            // again through the rotation mutator further down.
            _obliqueMutator.SetOblique(viewState.PatientOrientation, patientToLinkedPatient, viewState.MprOrientation, viewState.ImageRotation[primaryOrientation]);
            _viewpointMutator.SetViewpoint(viewState.Viewpoint[primaryOrientation], false);
            _imagePanMutator.SetImagePan(viewState.ImagePan[primaryOrientation]);
            _imageRotationMutator.SetImageRotation(viewState.ImageRotation[primaryOrientation]);
            // Zoom is applied last and with a null point, so it is not anchored at any
            // patient-space location.
            _zoomMutator.SetZoomAboutPoint(viewState.Zoom[primaryOrientation], null, patientToLinkedPatient);
        }

        #endregion
    }
}
