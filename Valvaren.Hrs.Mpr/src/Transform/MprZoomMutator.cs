/*
 * Wraps several zoom mutators so that every zoom change runs inside a caller-supplied delegate,
 * which suppresses relaying while the input states change and then notifies, optionally with a
 * point. Before each change it writes a shared read-write flag saying whether the zoom scale
 * factor comes from a shown view. The plain SetZoom overloads copy the view-is-shown state into
 * that flag. The about-point paths set it true when the view is shown and otherwise use the
 * caller's flag. The IMprZoomMutator path first converts incoming scale factors with
 * ViewToViewZoomScaleFactorTransform.
 */
using System;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Mpr.Transform
{
    public class MprZoomMutator : IZoomModeAndImageToViewMutator, IZoomImageToViewMutator, IZoomModeAndFactorAboutPointMutator, IMprZoomImageToViewAboutPointMutator, IMprZoomMutator
    {
        private readonly IZoomModeAndImageToViewMutator _zoomModeAndImageToViewMutator;
        private readonly IZoomImageToViewMutator _zoomImageToViewMutator;
        private readonly IZoomImageToViewAboutPointMutator _zoomImageToViewAboutPointMutator;
        private readonly IZoomModeAndFactorAboutPointMutator _zoomModeAndFactorAboutPointMutator;
        private readonly IReadOnlyState<bool> _viewIsShown;
        private readonly IReadWriteState<bool> _zoomScaleFactorIsFromShownView;
        /// <summary>
        /// Runs the given action and receives the optional point used for notification; all
        /// mutations in this class funnel through it.
        /// </summary>
        private readonly Action<Action, Vector3?> _suppressRelayWhileMutatingInputStatesAndThenNotifyOfChange;
        /// <summary>
        /// Converts zoom state values that arrive from another view before they are applied.
        /// </summary>
        private readonly ViewToViewZoomScaleFactorTransform _zoomScaleFactorTransform;

        public MprZoomMutator(Action<Action, Vector3?> suppressRelayWhileMutatingInputStatesAndThenNotifyOfChange, 
                              IZoomModeAndImageToViewMutator zoomModeAndImageToViewMutator, 
                              IZoomImageToViewMutator zoomImageToViewMutator,
                              IZoomImageToViewAboutPointMutator zoomImageToViewAboutPointMutator,
                              IZoomModeAndFactorAboutPointMutator zoomModeAndFactorAboutPointMutator,
                              ViewToViewZoomScaleFactorTransform zoomScaleFactorTransform,
                              IReadOnlyState<bool> viewIsShown,
                              IReadWriteState<bool> zoomScaleFactorIsFromShownView)
        {
            PreconditionHelper.CheckNotNull(suppressRelayWhileMutatingInputStatesAndThenNotifyOfChange, "suppressRelayWhileMutatingInputStatesAndThenNotifyOfChange");
            PreconditionHelper.CheckNotNull(zoomModeAndImageToViewMutator, "zoomImageToViewAndModeMutator");
            PreconditionHelper.CheckNotNull(zoomImageToViewMutator, "zoomImageToViewMutator");
            PreconditionHelper.CheckNotNull(zoomImageToViewAboutPointMutator, "zoomImageToViewAboutPointMutator");
            PreconditionHelper.CheckNotNull(zoomModeAndFactorAboutPointMutator, "zoomFactorAndModeAboutPointMutator");
            PreconditionHelper.CheckNotNull(zoomScaleFactorTransform, "zoomScaleFactorTransform");
            PreconditionHelper.CheckNotNull(viewIsShown, "viewIsShown");
            PreconditionHelper.CheckNotNull(zoomScaleFactorIsFromShownView, "zoomScaleFactorIsFromShownView");
            _suppressRelayWhileMutatingInputStatesAndThenNotifyOfChange = suppressRelayWhileMutatingInputStatesAndThenNotifyOfChange;
            _zoomScaleFactorTransform = zoomScaleFactorTransform;
            _zoomModeAndImageToViewMutator = zoomModeAndImageToViewMutator;
            _zoomImageToViewMutator = zoomImageToViewMutator;
            _zoomImageToViewAboutPointMutator = zoomImageToViewAboutPointMutator;
            _zoomModeAndFactorAboutPointMutator = zoomModeAndFactorAboutPointMutator;
            _viewIsShown = viewIsShown;
            _zoomScaleFactorIsFromShownView = zoomScaleFactorIsFromShownView;
        }

        #region IZoomModeAndImageToViewMutator Members

        public void SetZoom(double scaleFactor)
        {
            // The flag is written before the wrapped mutator runs and outside the suppressed
            // action.
            _zoomScaleFactorIsFromShownView.Value = _viewIsShown.Value;
            // No point is passed, so the notification carries null; the mode overload below does
            // the same.
            SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(() =>_zoomImageToViewMutator.SetZoom(scaleFactor), null);
        }

        public void SetZoom(double scaleFactor, ZoomMode mode)
        {
            _zoomScaleFactorIsFromShownView.Value = _viewIsShown.Value;
            SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(() => _zoomModeAndImageToViewMutator.SetZoom(scaleFactor, mode), null);
        }

        #endregion

        #region IZoomModeAndFactorAboutPointMutator Members

        public void SetZoomAboutPoint(Zoom zoom, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform)
        {
            // Passing the view-is-shown value as the flag makes the stored result equal to it:
            // shown gives true, not shown gives false.
            SetZoomAboutPoint(_viewIsShown.Value, zoom, patientSpacePoint, frameOfReferenceTransform);
        }

        #endregion

        #region IMprZoomMutator

        public void SetZoom(ZoomModeAndScaleFactorStateValues zoomStateValues)
        {
            // The transformed values supply both the shown-view flag and the zoom to apply.
            var transformedStateValues = _zoomScaleFactorTransform.TransformZoomScaleFactors(zoomStateValues);
            // With no anchor point and the identity transform, nothing is inverted and the
            // notification point is null.
            SetZoomAboutPoint(transformedStateValues.ViewHasBeenShownOrHasMatchedAnatomyOfShownView,
                              transformedStateValues.ZoomModeAndScaleFactorFromModeToMonitorPixels, 
                              null, 
                              Matrix44.Identity);
        }

        #endregion
        
        #region IMprZoomImageToViewAboutPointMutator implementation
        public void SetZoomAboutPoint(bool zoomScaleFactorIsFromShownView, double imageMMToViewMMScaleFactor, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform)
        {
            // This is a logical OR of the shown state and the caller's flag. Not shown with false
            // stores false, not shown with true stores true, and shown stores true either way.
            _zoomScaleFactorIsFromShownView.Value = _viewIsShown.Value ? true : zoomScaleFactorIsFromShownView;
            // The notification point is the patient-space point mapped through the inverse of
            // frameOfReferenceTransform, or null when no point is given. The wrapped mutator still
            // receives the untransformed point and the transform.
            SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(() => _zoomImageToViewAboutPointMutator.SetZoomAboutPoint(imageMMToViewMMScaleFactor, patientSpacePoint, frameOfReferenceTransform), patientSpacePoint == null ? (Vector3?)null : frameOfReferenceTransform.Invert().Transform(patientSpacePoint.Value)); 
        }
        #endregion

        private void SetZoomAboutPoint(bool zoomScaleFactorIsFromShownView, Zoom zoom, Vector3? patientSpacePoint, Matrix44 frameOfReferenceTransform)
        {
            _zoomScaleFactorIsFromShownView.Value = _viewIsShown.Value ? true : zoomScaleFactorIsFromShownView;
            // Same rule as the public overload above, but it delegates to the zoom-mode-and-factor
            // mutator with a Zoom rather than a bare scale factor.
            SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(
                () => _zoomModeAndFactorAboutPointMutator.SetZoomAboutPoint(zoom, patientSpacePoint, frameOfReferenceTransform),
                patientSpacePoint == null ? (Vector3?)null : frameOfReferenceTransform.Invert().Transform(patientSpacePoint.Value));
        }

        /// <summary>
        /// Forwards unchanged to the constructor-supplied delegate; every SetZoom path above calls
        /// it.
        /// </summary>
        public void SuppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(Action action, Vector3? patientSpacePoint)
        {
            _suppressRelayWhileMutatingInputStatesAndThenNotifyOfChange(action, patientSpacePoint);
        }
    }
}
