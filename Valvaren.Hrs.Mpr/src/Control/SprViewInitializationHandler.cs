/*
 * Applies the view-setup policy carried by a view-initialize message to an SPR view's display
 * state. HandleViewInitialize logs the message, takes its single policy extension if there is one,
 * and ApplyPolicy dispatches on the policy id. Each case writes orientation, intersection point,
 * viewpoint, zoom, slab thickness, LUT and projection mode through the injected mutators and
 * read-write states. ResetView and ResetViewOnApplyDisplayProtocol hold the reset steps that
 * several cases share. The 2D-copy case turns a view rotation and flips into a new orientation
 * relative to the current patient orientation, and a policy id with no case throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.Control
{
    public class SprViewInitializationHandler
    {
        private readonly IVolume3d _volume;

        /// <summary>
        /// Read through GetNullableValue, so it may have no value, and in that case the
        /// intersection point is left where it is during a reset.
        /// </summary>
        private readonly IInvalidatingReadOnlyState<Vector3> _defaultIntersectionPoint;
        private readonly IIntersectionPointMutator _intersectionPointAndPanMutator;
        private readonly IViewpointMutator _viewpointMutator;
        private readonly IOrientationMutator _orientationMutator;
        private readonly IZoomModeAndFactorAboutPointMutator _zoomModeAndFactorMutator;
        private readonly IReadOnlyState<double> _slabThicknessInMm;
        private readonly ISlabThicknessMutator _slabThicknessMutator;
        private readonly IReadOnlyState<Matrix44> _patientOrientation;
        private readonly IReadOnlyState<Matrix44> _imageOrientation;
        private readonly IReadOnlyState<Matrix44> _patientToView;
        /// <summary>
        /// Maps the current image orientation to the patient orientation that the
        /// FitToWindowDisplayProtocol policy applies.
        /// </summary>
        private readonly Func<Matrix44, Matrix44> _getPatientOrientationFromImageOrientation;
        private readonly IReadWriteState<Lut> _lut;
        private readonly IReadWriteState<ProjectionMode> _projectionMode;
        private readonly IZoomToFit _zoomToFit;

        /// <summary>
        /// Each of the 15 dependencies is passed to PreconditionHelper.CheckNotNull before any
        /// field is assigned.
        /// </summary>
        public SprViewInitializationHandler(
            IVolume3d volume,
            IInvalidatingReadOnlyState<Vector3> defaultIntersectionPoint,
            IIntersectionPointMutator intersectionPointAndPanMutator,
            IViewpointMutator viewpointMutator,
            IZoomModeAndFactorAboutPointMutator zoomModeAndFactorMutator,
            IOrientationMutator orientationMutator,
            IReadOnlyState<double> slabThicknessInMM,
            ISlabThicknessMutator slabThicknessMutator,
            IReadWriteState<Lut> lut,
            IReadWriteState<ProjectionMode> projectionMode,
            IReadOnlyState<Matrix44> patientOrientation,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> imageOrientation,
            Func<Matrix44, Matrix44> getPatientOrientationFromImageOrientation,
            IZoomToFit zoomToFit)
        {
            PreconditionHelper.CheckNotNull(volume, "volume");
            PreconditionHelper.CheckNotNull(defaultIntersectionPoint, "defaultIntersectionPoint");
            PreconditionHelper.CheckNotNull(intersectionPointAndPanMutator, "intersectionPointAndPanMutator");
            PreconditionHelper.CheckNotNull(viewpointMutator, "viewpointMutator");
            PreconditionHelper.CheckNotNull(zoomModeAndFactorMutator, "zoomModeAndFactorMutator");
            PreconditionHelper.CheckNotNull(slabThicknessInMM, "slabThicknessInMM");
            PreconditionHelper.CheckNotNull(slabThicknessMutator, "slabThicknessMutator");
            PreconditionHelper.CheckNotNull(lut, "lut");
            PreconditionHelper.CheckNotNull(projectionMode, "projectionMode");
            PreconditionHelper.CheckNotNull(orientationMutator, "orientationMutator");
            PreconditionHelper.CheckNotNull(imageOrientation, "imageOrientation");
            PreconditionHelper.CheckNotNull(patientOrientation, "patientOrientation");
            PreconditionHelper.CheckNotNull(patientToView, "patientToView");
            PreconditionHelper.CheckNotNull(getPatientOrientationFromImageOrientation, "getPatientOrientationFromImageOrientation");
            PreconditionHelper.CheckNotNull(zoomToFit, "zoomToFit");

            _volume = volume;
            _defaultIntersectionPoint = defaultIntersectionPoint;
            _intersectionPointAndPanMutator = intersectionPointAndPanMutator;
            _viewpointMutator = viewpointMutator;
            _zoomModeAndFactorMutator = zoomModeAndFactorMutator;
            _orientationMutator = orientationMutator;
            _slabThicknessInMm = slabThicknessInMM;
            _slabThicknessMutator = slabThicknessMutator;
            _lut = lut;
            _projectionMode = projectionMode;
            _patientOrientation = patientOrientation;
            _imageOrientation = imageOrientation;
            _patientToView = patientToView;
            _getPatientOrientationFromImageOrientation = getPatientOrientationFromImageOrientation;
            _zoomToFit = zoomToFit;
        }

        private static readonly ILog _Log = LogManager.GetLogger(typeof(SprViewInitializationHandler));

        /// <summary>
        /// A message without a policy extension is only logged and changes no state.
        /// SingleOrDefault throws if the message carries two or more PolicyMessageExtension
        /// instances.
        /// </summary>
        public void HandleViewInitialize(Message<ViewInitializeMessage> message)
        {
            _Log.InfoFormat(CultureInfo.InvariantCulture, "ViewInitialize {0} view (id {1}, group {2})", ViewTypes.Spr, message.MainMessage.Source.Id, message.MainMessage.Source.ViewLinkId.UniqueGroupId);
            _Log.Debug(message);

            var policy = message.Extensions.OfType<PolicyMessageExtension>().SingleOrDefault();
            if (policy != null)
                ApplyPolicy(policy);
        }

        /// <summary>
        /// Every handled case returns, so the exception at the end is reached only for a policy id
        /// with no case.
        /// </summary>
        private void ApplyPolicy(PolicyMessageExtension policy)
        {
            _Log.InfoFormat(CultureInfo.InvariantCulture, " - Apply Policy: {0} (using {1})", policy.PolicyId, policy.GetType());

            switch (policy.PolicyId)
            {
                case PolicyId.ResetView:
                    ResetView(true);
                    return;

                // Recentres and zooms to fit but keeps the current LUT and projection mode. It
                // passes the current slab thickness back through the mutator and takes the
                // orientation from the image orientation rather than resetting it to identity.
                case PolicyId.FitToWindowDisplayProtocol:
                    ResetViewOnApplyDisplayProtocol();
                    _slabThicknessMutator.SetSlabThickness(_slabThicknessInMm.Value);
                    _orientationMutator.SetOrientation(_getPatientOrientationFromImageOrientation(_imageOrientation.Value), Matrix44.Identity);
                    return;

                // The cast assumes the extension's type matches its id, and a mismatch throws
                // InvalidCastException. ResetView runs first so that the copied LUT, projection
                // mode, slab thickness and orientation overwrite its defaults.
                case PolicyId.CopyValuesToSprViewOnFloatingDisplayArea:
                    var copyValuesToSprView = (CopyValuesToSprViewOnFloatingDisplayAreaPolicyExtension)policy;

                    ResetView(true);

                    _lut.Value = copyValuesToSprView.Lut;
                    _projectionMode.Value = copyValuesToSprView.ProjectionMode;
                    _slabThicknessMutator.SetSlabThickness(copyValuesToSprView.SlabThicknessMm);
                    _orientationMutator.SetOrientation(copyValuesToSprView.Orientation, Matrix44.Identity);

                    return;

                // This case does not call ResetView; Copy2DPresentationValues sets every value
                // itself.
                case PolicyId.Copy2DPresentationValues:
                    Copy2DPresentationValues((Copy2DPresentationValuesPolicyExtension)policy);
                    return;

                // The full reset, including the reference image's default LUT, runs first, and
                // then only the LUT is replaced by the copied one.
                case PolicyId.CopyLegacyDisplayProtocolValues:
                    ResetView(true);

                    var copyLegacyValues = (CopyLegacyDisplayProtocolValuesPolicyExtension)policy;

                    _lut.Value = copyLegacyValues.Lut;
                    return;
            }

            throw new InvalidOperationException("Unsupported policy for view initialization: " + policy.PolicyId);
        }

        /// <summary>
        /// Orientation goes to identity, then the view is recentred and zoomed to fit, slab
        /// thickness goes to 0 and projection to Average. Every call in this class passes true for
        /// resetLut.
        /// </summary>
        private void ResetView(bool resetLut)
        {
            _orientationMutator.SetOrientation(Matrix44.Identity, Matrix44.Identity);

            ResetViewOnApplyDisplayProtocol();

            // If there is no reference image or it has no default LUT, the LUT keeps its current
            // value.
            if (resetLut && _volume.RefImage != null && _volume.RefImage.DefaultLut != null)
                _lut.Value = _volume.RefImage.DefaultLut;

            _slabThicknessMutator.SetSlabThickness(0);

            _projectionMode.Value = ProjectionMode.Average;
        }

        /// <summary>
        /// Zoom to fit runs last, after the intersection point and the cleared viewpoint are in
        /// place.
        /// </summary>
        private void ResetViewOnApplyDisplayProtocol()
        {
            var defaultIntersectionPoint = _defaultIntersectionPoint.GetNullableValue();
            if (defaultIntersectionPoint.HasValue)
            {
                _intersectionPointAndPanMutator.SetIntersectionPoint(defaultIntersectionPoint.Value, Matrix44.Identity);
            }

            // A null viewpoint clears it, unlike the 2D-copy path, which sets an explicit zero
            // vector.
            _viewpointMutator.SetViewpoint(null, false);

            _zoomToFit.ZoomToFit();
        }

        private void Copy2DPresentationValues(Copy2DPresentationValuesPolicyExtension copy2DPresentationValues)
        {
            // Set features that we always set consistently even if we don't have explicit information
            // in the presentationValues
            var frameOfReferenceTransform = Matrix44.Identity;
            // The orientation is set before the LUT, zoom and intersection point. Identity is used
            // as the frame-of-reference transform both here and for the point of interest below.
            SetOrientation(frameOfReferenceTransform, GetRotations(copy2DPresentationValues));

            _lut.Value = copy2DPresentationValues.Lut;
            // Passes null as the point, so the zoom mode and scale factor are copied without
            // naming a point to zoom about.
            _zoomModeAndFactorMutator.SetZoomAboutPoint(copy2DPresentationValues.ZoomModeAndScaleFactorFromModeToMonitorPixels, null, Matrix44.Identity);
            _intersectionPointAndPanMutator.SetIntersectionPoint(copy2DPresentationValues.PointOfInterestInPatientSpace, frameOfReferenceTransform);
            _viewpointMutator.SetViewpoint(Vector3.Fill(0), false);
            _slabThicknessMutator.SetSlabThickness(0);
            _projectionMode.Value = ProjectionMode.Average;
        }

        /// <summary>
        /// Composes the rotations and flips into a view transform, converts it with
        /// TransformManager into a patient rotation relative to the current patient-to-view
        /// transform, and applies that to the current patient orientation. Only the rotation
        /// elements of the product are kept.
        /// </summary>
        private void SetOrientation(Matrix44 frameOfReferenceTransform, IEnumerable<Quaternion> flipRotateQuaternions)
        {
            var viewTransform = RotationsToTransform(flipRotateQuaternions);

            var newPatientRotation = TransformManager.ComputePatientRotation(viewTransform, _patientToView.Value);
            var newOrientation = _patientOrientation.Value.Multiply(newPatientRotation).RotationElements();

            _orientationMutator.SetOrientation(newOrientation, frameOfReferenceTransform);
        }

        /// <summary>
        /// The list always holds the view rotation first, followed by an optional horizontal flip
        /// and then an optional vertical flip. For example, ViewRotationInDegrees 90 with only
        /// FlipHorizontal set gives [rotation of -90 degrees about z, horizontal flip].
        /// </summary>
        private static IEnumerable<Quaternion> GetRotations(Copy2DPresentationValuesPolicyExtension presentationValues)
        {
            var flipRotateQuaternions = new List<Quaternion>
            {
                // By convention in the viewer Positive Rotation is in the direction counter-clockwise
                // when viewed from Superior to patient inferior.  Since we're looking from inferior
                // to superior we need to flip the direction.
                Quaternion.FromAngleAndAxis(Valvaren.Hrs.Helpers.DegreesToRadians(-presentationValues.ViewRotationInDegrees), new Vector3(0, 0, 1))
            };

            // The flips are expressed as the quaternions for the horizontal and vertical flips, appended
            // after the view rotation, so they are applied after it.
            if (presentationValues.FlipHorizontal)
                flipRotateQuaternions.Add(Rotations.QuaternionFor(Rotation.FlipHorizontal));

            if (presentationValues.FlipVertical)
                flipRotateQuaternions.Add(Rotations.QuaternionFor(Rotation.FlipVertical));

            return flipRotateQuaternions;
        }

        /// <summary>
        /// Each matrix is multiplied onto the left of the running product, so [R, H] yields
        /// H.Multiply(R). An empty sequence yields identity.
        /// </summary>
        private static Matrix44 RotationsToTransform(IEnumerable<Quaternion> rotations)
        {
            var rotationTransforms = rotations.Select(o => Matrix44.FromQuaternion(o));
            var transform = rotationTransforms.Aggregate(Matrix44.Identity, (accumulated, current) => current.Multiply(accumulated));
            return transform.RotationElements();
        }
    }
}
