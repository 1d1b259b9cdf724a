/*
 * Copies state from a linked view into this MPR view. Only an MprViewState is acted on; any other
 * view state leaves this view unchanged. When the linked view shares this view's primary
 * orientation, the point of interest, oblique, invariant viewpoint, pan and zoom are all taken
 * over. When the orientations differ, only the point and oblique follow, with this view keeping
 * its own orientation and image rotation. In that case zoom follows only for triangulated states.
 */
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Mpr.Control;

namespace Valvaren.Hrs.Mpr.Transform
{
    public class MprLinkedStateMutator : ILinkedStateMutator
    {
        private readonly IMprZoomMutator _zoomMutator;
        private readonly IReadOnlyState<Orientation> _primaryOrientation;
        /// <summary>
        /// Current image rotation of this view, used in place of the linked rotation when the two
        /// orientations differ.
        /// </summary>
        private readonly IReadOnlyState<double> _imageRotation;
        private readonly IIntersectionPointMutator _intersectionPointMutator;
        private readonly IObliqueMutator _obliqueMutator;
        private readonly IViewpointMutator _viewpointMutator;
        private readonly IPanMutator _imagePanMutator;

        public MprLinkedStateMutator(IReadOnlyState<Orientation> primaryOrientation,
            IReadOnlyState<double> imageRotation,
            IMprZoomMutator zoomMutator,
            IIntersectionPointMutator intersectionPointMutator,
            IObliqueMutator obliqueMutator,
            IViewpointMutator viewpointMutator,
            IPanMutator imagePanMutator)
        {
            PreconditionHelper.CheckNotNull(primaryOrientation, "primaryOrientation");
            PreconditionHelper.CheckNotNull(imageRotation, "imageRotation");
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(intersectionPointMutator, "intersectionPointMutator");
            PreconditionHelper.CheckNotNull(obliqueMutator, "obliqueMutator");
            PreconditionHelper.CheckNotNull(viewpointMutator, "viewpointMutator");
            PreconditionHelper.CheckNotNull(imagePanMutator, "imagePanMutator");
            _zoomMutator = zoomMutator;
            _primaryOrientation = primaryOrientation;
            _imageRotation = imageRotation;
            _intersectionPointMutator = intersectionPointMutator;
            _obliqueMutator = obliqueMutator;
            _viewpointMutator = viewpointMutator;
            _imagePanMutator = imagePanMutator;
        }

        public void UpdateFromLinkedView(IViewState viewState, Matrix44 transform)
        {
            // The as-cast yields null for any other type, and also for a null viewState, which the
            // check below turns into a silent no-op.
            var mprViewState = viewState as MprViewState;

            if (mprViewState != null)
            {
                // Example: if the linked view has one orientation and this view another, this
                // branch runs. The oblique is then built from the linked patient rotation, but
                // with this view's own orientation and rotation, so the linked slice direction is
                // not copied.
                if (mprViewState.PrimaryOrientation != _primaryOrientation.Value)
                {
                    _intersectionPointMutator.SetIntersectionPoint(mprViewState.PointOfInterest, transform);
                    _obliqueMutator.SetOblique(mprViewState.PatientRotation, transform, _primaryOrientation.Value, _imageRotation.Value);

                    //We don't need to update the viewpoint or pan, because these transients are not derived from the
                    //linked state. SetIntersectionPoint would normally retain the same image point, but in this
                    //case the transient viewpoint and pan are invariant and won't be transformed into the same image point. So
                    //we must update the zoom, which will set the image point.
                    if (mprViewState.Triangulated)
                    {
                        SetZoom(mprViewState);
                    }
                    // Returning here skips the viewpoint and pan copy below, which are taken over
                    // only between views of the same orientation.
                    return;
                }

                _intersectionPointMutator.SetIntersectionPoint(mprViewState.PointOfInterest, transform);
                // Both views share the orientation here, so the linked view's own orientation and
                // image rotation are passed through.
                _obliqueMutator.SetOblique(mprViewState.PatientRotation,
                                                       transform,
                                                       mprViewState.PrimaryOrientation,
                                                       mprViewState.ImageRotation);
                
                // The linked invariant viewpoint is passed with the flag true, whereas the key
                // view state path passes false.
                _viewpointMutator.SetViewpoint(mprViewState.InvariantViewpoint, true);
                _imagePanMutator.SetImagePan(mprViewState.Pan);
                
                // In this branch zoom is always set, after point, oblique, viewpoint and pan,
                // whatever the Triangulated value.
                SetZoom(mprViewState);
            }
        }

        private void SetZoom(MprViewState viewState)
        {
            // Packs the linked state's zoom through ZoomModeAndScaleFactorStateValues.Create and
            // hands it to the zoom mutator; both branches above go through here.
            _zoomMutator.SetZoom(ZoomModeAndScaleFactorStateValues.Create(viewState));
        }
    }
}
