/*
 * Builds and drives the transform chain for a multiplanar reformat view. Volume space maps to
 * patient space through the volume properties. Patient space maps to image space through the point
 * of interest, the orientation and the user plane orientation. Image space maps to view space
 * through pan, image rotation, view size, zoom scale and viewpoint. The static factories fill in
 * default states, then build the zoom scale factors, the manager and finally a zoom mutator that
 * needs the finished transforms. The mutator methods write only the read-write states handed in by
 * the caller, and the transforms, default pan and invariant viewpoint are built on those same
 * state objects.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Mpr.Cache;

namespace Valvaren.Hrs.Mpr.Transform
{
	/// <summary>
	/// Implements seven mutator interfaces on one object, so pan, viewpoint, intersection point,
	/// orientation, rotation and oblique changes all act on the states the transforms are derived
	/// from.
	/// </summary>
	public class MprTransformManager : TransformManager, IPanMutator, IPanToPointOfInterestMutator, IViewpointMutator, IIntersectionPointMutator, IOrientationMutator, IImageRotationMutator, IObliqueMutator
	{
        /// <summary>
        /// Compared with the requested view orientation in SetOblique to decide whether image
        /// rotation is applied as well.
        /// </summary>
        private readonly IReadOnlyState<Orientation> _primaryOrientation;

		private IReadWriteState<Vector3> _pan;
		private IReadWriteState<double> _imageRotation;
		private IReadWriteState<Vector3> _viewpoint;

		/// <summary>
		/// Plane orientation combined with an orientation derived from the labels provider; it
		/// feeds the patient-to-image transform, the default pan, SetViewpoint and the pan-offset
		/// helper.
		/// </summary>
		private IMultiResolutionReadOnlyState<Matrix44> _userPlaneOrientation;
		
		/// <summary>
		/// Viewpoint plus default pan; SetViewpoint with invariant true writes the viewpoint so
		/// that this state equals the given value.
		/// </summary>
		private readonly IInvalidatingReadOnlyState<Vector3> _invariantViewpoint;
        	
		private readonly Transforms _transforms;
        private readonly ZoomAndImageToViewScaleFactors _zoomAndImageToViewScaleFactors;

		/// <summary>
		/// The order of the steps matters: DefaultIntersectionPoint and _userPlaneOrientation must
		/// be assigned before DefaultPan is built from them, DefaultPan before the invariant
		/// viewpoint and image-to-view transform, and _transforms before the view/volume
		/// intersection that asks it for a transform.
		/// </summary>
		private MprTransformManager(
			IPatientOrientationLabelsProvider labelsProvider,
			IReadWriteState<Vector3> imagePan,
			IReadWriteState<double> imageRotation,
			IReadWriteState<Matrix44> orientation,
			IReadWriteState<Vector3> pointOfInterest,
			IReadWriteState<Vector3> viewpoint,
			IReadOnlyState<Orientation> primaryOrientation,
			IReadOnlyState<Matrix44> planeOrientation, 
			IReadOnlyState<IntegerSize2> viewSize,
		    IReadOnlyState<VolumeProperties> volumeProperties, 
			IReadOnlyState<Bounds3> inflatedVolumeBounds,
			IInvalidatingReadOnlyState<Vector3> defaultIntersectionPoint,
			ZoomAndImageToViewScaleFactors zoomAndImageToViewScaleFactors
			)
				: base(orientation, pointOfInterest)
		{
			PreconditionHelper.CheckNotNull(imagePan, "imagePan");
			PreconditionHelper.CheckNotNull(imageRotation, "imageRotation");
		    PreconditionHelper.CheckNotNull(viewpoint, "viewpoint");
            PreconditionHelper.CheckNotNull(primaryOrientation, "primaryOrientation");
			PreconditionHelper.CheckNotNull(planeOrientation, "planeOrientation");
			PreconditionHelper.CheckNotNull(volumeProperties, "volumeProperties");
		    PreconditionHelper.CheckNotNull(inflatedVolumeBounds, "inflatedVolumeBounds");
		    PreconditionHelper.CheckNotNull(defaultIntersectionPoint, "defaultIntersectionPoint");
		    PreconditionHelper.CheckNotNull(zoomAndImageToViewScaleFactors, "zoomAndImageToViewScaleFactors");

			_pan = imagePan;
			_imageRotation = imageRotation;
			_viewpoint = viewpoint;
			_primaryOrientation = primaryOrientation;

			DefaultIntersectionPoint = defaultIntersectionPoint;
			_zoomAndImageToViewScaleFactors = zoomAndImageToViewScaleFactors;
			
			_userPlaneOrientation = new UserPlaneOrientation(
				planeOrientation,
				new DerivedUserOrientation(labelsProvider, planeOrientation)
			);

			// First link of the chain, volume space to patient space, taken from the volume
			// properties.
			var volumeToPatient = volumeProperties.Derived(vp => vp.VolumeToPatientTransform);

			// PointOfInterest and Orientation come from the base class, which received the
			// pointOfInterest and orientation states.
			var patientToImage = new PatientToImageTransform(
				PointOfInterest,
				Orientation,
				_userPlaneOrientation
			);

			DefaultPan = new DerivedDefaultPan(DefaultIntersectionPoint, volumeProperties, _userPlaneOrientation);
			// Example: viewpoint (3, 0, 0) and default pan (-1, 2, 0) give an invariant viewpoint
			// of (2, 2, 0).
			_invariantViewpoint = new DelegateDerivedState<Vector3, Vector3, Vector3>(_viewpoint, DefaultPan, (vp, dp) => vp + dp);

			// Image-to-view uses pan and viewpoint together with the default pan, and converts
			// millimetres to monitor pixels through the zoom scale factors.
			var imageToView = new ImageToViewTransform(
                Pan,
                ImageRotation,
                viewSize, 
                _zoomAndImageToViewScaleFactors.PatientMMToMonitorPixels,
                DefaultPan,
                _viewpoint 
			);

			// Chains the three links so a transform between spaces can be requested by space id,
			// as the next line does for view to volume.
			_transforms = ForSpaces.VolumeToView(
			    volumeToPatient,
			    patientToImage,
			    imageToView
			);

			// Cuts the inflated volume bounds with the view plane through the view-to-volume
			// transform; CentreView reads the resulting polygon.
			VolumeViewPlaneIntersection = new VolumePlaneIntersection(inflatedVolumeBounds, _transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.VolumeSpace));
		}

		/// <summary>
		/// Short form of CreateTransformManager that keeps only the manager and drops the scale
		/// factors and zoom mutator it also builds.
		/// </summary>
		public static MprTransformManager Create(
			IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirection,
			IPatientOrientationLabelsProvider labelsProvider,
			IReadWriteState<Zoom> zoom,
            IReadOnlyState<bool> constrainZoom,
            IReadWriteState<Vector3> imagePan,
			IReadWriteState<double> imageRotation,
			IReadWriteState<Matrix44> orientation,
			IReadWriteState<Vector3> pointOfInterest,
            IReadWriteState<Vector3> viewpoint,
			IReadOnlyState<Orientation> primaryOrientation,
			IReadOnlyState<double> monitorPixelsPerMM,
			IReadOnlyState<IntegerSize2> viewSize,
			IReadOnlyState<VolumeProperties> volumeProperties)
		{
			return CreateTransformManager(
				imagesSortedInViewDirection,
				labelsProvider,
				zoom,
                constrainZoom,
				imagePan,
				imageRotation,
				orientation,
				pointOfInterest,
                viewpoint,
                primaryOrientation,
                monitorPixelsPerMM,
				viewSize,
				volumeProperties
			).TransformManager;
		}
		/// <summary>
		/// Supplies defaults for the full overload: plane orientation and unscaled image size from
		/// the primary orientation, volume bounds from the volume properties, the default
		/// intersection point from the sorted images, and a new erosion state starting at the MPR
		/// default.
		/// </summary>
		public static TransformManagerFactoryResult<MprTransformManager> CreateTransformManager(
			IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirection,
			IPatientOrientationLabelsProvider labelsProvider,
			IReadWriteState<Zoom> zoom,
            IReadOnlyState<bool> constrainZoom,
            IReadWriteState<Vector3> imagePan,
			IReadWriteState<double> imageRotation,
			IReadWriteState<Matrix44> orientation,
			IReadWriteState<Vector3> pointOfInterest,
            IReadWriteState<Vector3> viewpoint,
			IReadOnlyState<Orientation> primaryOrientation,
			IReadOnlyState<double> monitorPixelsPerMM,
			IReadOnlyState<IntegerSize2> viewSize,
			IReadOnlyState<VolumeProperties> volumeProperties)
		{
			return CreateTransformManager(
				labelsProvider,
				zoom,
                constrainZoom,
				imagePan,
				imageRotation,
				orientation,
				pointOfInterest,
                viewpoint,
                primaryOrientation,
                new PlaneOrientation(primaryOrientation),				
				monitorPixelsPerMM,
				viewSize,
				new UnscaledImageSize(primaryOrientation, volumeProperties),
				volumeProperties,
				new VolumeBoundsFromProperties(volumeProperties),
				ResetViewPolicy.CreateDefaultMprIntersectionPointState(imagesSortedInViewDirection),
				new ReadWriteState<int>(ZoomAndImageToViewScaleFactors.MprDefaultImageErosion)
			);
		}
        /// <summary>
        /// The scale factors are built first because the constructor needs them, and the zoom
        /// mutator last because it needs the finished manager and its Transforms; all three are
        /// returned together.
        /// </summary>
        public static TransformManagerFactoryResult<MprTransformManager> CreateTransformManager(
			IPatientOrientationLabelsProvider labelsProvider,
			IReadWriteState<Zoom> zoom,
            IReadOnlyState<bool> constrainZoom,
            IReadWriteState<Vector3> imagePan,
			IReadWriteState<double> imageRotation,
			IReadWriteState<Matrix44> orientation,
			IReadWriteState<Vector3> pointOfInterest,
            IReadWriteState<Vector3> viewpoint,
			IReadOnlyState<Orientation> primaryOrientation,
			IReadOnlyState<Matrix44> planeOrientation,
			IReadOnlyState<double> monitorPixelsPerMM,
			IReadOnlyState<IntegerSize2> viewSize,
			IReadOnlyState<Size2> unscaledImageSizeInMM,
			IReadOnlyState<VolumeProperties> volumeProperties,
			IReadOnlyState<Bounds3> inflatedVolumeBounds,
            IInvalidatingReadOnlyState<Vector3> defaultIntersectionPoint,
			IReadWriteState<int> imageErosionInRelativeToViewZoomMode    
		)
		{
			var scaleFactors = CreateZoomAndImageToViewScaleFactors(zoom, constrainZoom, monitorPixelsPerMM, viewSize, unscaledImageSizeInMM, volumeProperties, imageErosionInRelativeToViewZoomMode);

			var transformManager = new MprTransformManager(
				labelsProvider,
				imagePan,
				imageRotation,
				orientation,
				pointOfInterest,
                viewpoint,
                primaryOrientation,
				planeOrientation,
				viewSize,
				volumeProperties,
				inflatedVolumeBounds,
				defaultIntersectionPoint,
				scaleFactors
			);

			var zoomMutator = new ZoomMutator(scaleFactors, transformManager.Transforms, imagePan, transformManager);

			return TransformManagerFactoryResult.Create(transformManager, scaleFactors, zoomMutator);
		}
		/// <summary>
		/// Voxel size is derived from the volume properties, and the same unscaled image size state
		/// is passed for two parameters of ZoomAndImageToViewScaleFactors.
		/// </summary>
		public static ZoomAndImageToViewScaleFactors CreateZoomAndImageToViewScaleFactors(
			IReadWriteState<Zoom> zoom,
            IReadOnlyState<bool> constrainZoom,
			IReadOnlyState<double> monitorPixelsPerMM,
			IReadOnlyState<IntegerSize2> viewSize,
			IReadOnlyState<Size2> unscaledImageSizeInMM,
			IReadOnlyState<VolumeProperties> volumeProperties,
			IReadWriteState<int> imageErosionInRelativeToViewZoomMode
		)
		{
			return new ZoomAndImageToViewScaleFactors(
				zoom,
                constrainZoom, 
				monitorPixelsPerMM,
				viewSize,
				volumeProperties.Derived(o => o.VoxelDimensionMM),
				unscaledImageSizeInMM,
				unscaledImageSizeInMM,
				imageErosionInRelativeToViewZoomMode
			);
		}

		/// <summary>
		/// Maps a patient-space translation into the plane of the rotated image by chaining the
		/// rotation part of Orientation, the user plane orientation and a Z rotation by
		/// ImageRotation, then drops z to keep only the in-plane offset.
		/// </summary>
		private Vector2 RotatedImagePanOffsetFromPatientSpaceTranslation(Vector3 patientSpaceTranslation)
		{
			var transformFromPatientToRotatedImage = Matrix44.ConnectSpaces(
				Orientation.Value.RotationElements(),
				_userPlaneOrientation.Value,
				Matrix44.RotateZ(ImageRotation.Value)
			);

			var translationInRotatedImage = transformFromPatientToRotatedImage.Transform33(patientSpaceTranslation);

			return (Vector2)translationInRotatedImage.WithZ(0);
		}
		
		/// <summary>
		/// Offset of the current intersection point from the default one, expressed in the user
		/// plane with its out-of-plane part zeroed. Example: current (10, 0, 5), default (0, 0, 0)
		/// and an identity orientation give (10, 0, 0).
		/// </summary>
		public static Vector3 DefaultViewpoint(
			Vector3 currentIntersectionPoint,
			Vector3 defaultIntersectionPoint,
			Matrix44 userPlaneOrientation
		)
		{
			var intersectionPointDelta = currentIntersectionPoint - defaultIntersectionPoint;
			
			return userPlaneOrientation.Transform33(intersectionPointDelta).WithZ(0);
		}

		/// <summary>
		/// Expresses the view Z rotation in patient space by conjugating it with patientToView,
		/// recentres it on point relative to intersectionPoint by conjugating with translations,
		/// and composes it onto currentPatientRotation, returning only the rotation elements.
		/// </summary>
		public static Matrix44 ComputePatientRotationAboutPoint(
			double viewRotation,
			Vector3 point,
			Matrix44 currentPatientRotation,
			Matrix44 patientToView,
			Vector3 intersectionPoint
		)
		{
			var rotationInView = Matrix44.RotateZ(viewRotation);

			var patientRotationAboutView = Matrix44.ConnectSpaces(
				patientToView,
				rotationInView,
				patientToView.Invert()
			);

			var patientRotationAboutPoint = Matrix44.ConnectSpaces(
				Matrix44.Translate(point - intersectionPoint),
				patientRotationAboutView,
				Matrix44.Translate((point - intersectionPoint).Negate())
			);
			
			// This composition ensures the new rotation is relative to the current patient rotation, e.g. the previously rotated patient.
			return currentPatientRotation
				.Multiply(patientRotationAboutPoint)
				.RotationElements()
			;
		}
		
		#region IPanMutator members

		public void SetImagePan(Vector3 pan)
		{
			Pan.Value = pan;
		}
	    /// <summary>
	    /// Zeroes the pan and sets the viewpoint to minus the default pan, so InvariantViewpoint
	    /// (viewpoint plus default pan) becomes zero.
	    /// </summary>
	    public void CentreOnPointOfInterest()
		{
			Pan.Value = default(Vector3);
			_viewpoint.Value = DefaultPan.Value.Negate();
		}

		/// <summary>
		/// Pans so the centre of the bounding box of the volume/view-plane intersection lands on
		/// the view centre.
		/// </summary>
		public void CentreView()
		{
			var intersectedViewBounds = VolumeViewPlaneIntersection.Value;

			// If the intersection is invalid or not convex, the pan is just reset to zero.
			if (intersectedViewBounds.Valid && intersectedViewBounds.IsConvex)
			{
				var intersectionCenter = new Bounds2(intersectedViewBounds.Points).Center;
				var viewCenter = ViewDimensions.Value.ViewCenter();

				var panToCenter = (viewCenter - (Vector3)intersectionCenter).WithZ(0); //in pixels

				// Divides the pixel offset by pixels per millimetre. Example: view centre (256,
				// 256), intersection centre (200, 256) and 2 pixels per millimetre make the pan
				// grow by (28, 0, 0).
				Pan.Value += panToCenter.ScalarMultiply(1.0 / _zoomAndImageToViewScaleFactors.PatientMMToMonitorPixels.Value);
			}
			else
			{
				Pan.Value = default(Vector3);
			}
		}

		#endregion

		#region IViewpointMutator Implementation

		/// <summary>
		/// A given viewpoint is stored as is, or, when invariant is true, reduced by the default
		/// pan so that InvariantViewpoint equals it; with no value, the viewpoint is reset from the
		/// current point of interest through DefaultViewpoint.
		/// </summary>
		public void SetViewpoint(Vector3? viewpoint, bool invariant)
		{
			if (viewpoint.HasValue)
			{
				_viewpoint.Value = invariant ? 
					viewpoint.Value - DefaultPan.Value : 
					viewpoint.Value;
				
				return;
			}

			_viewpoint.Value = DefaultViewpoint(
				PointOfInterest.Value,
				DefaultIntersectionPoint.Value,
				UserPlaneOrientation.Value
			);
		}

		#endregion

		#region IObliqueMutator members

		/// <summary>
		/// Orientation is set in both branches; image rotation is applied only when the requested
		/// view orientation equals the primary orientation, otherwise the current rotation is kept.
		/// </summary>
		public void SetOblique(
			Matrix44 patientRotation,
			Matrix44 referenceTransform,
			Orientation viewOrientation,
			double viewRotation
		)
		{
            if (_primaryOrientation.Value == viewOrientation)
            {
                SetOrientation(patientRotation, referenceTransform);
                SetImageRotation(viewRotation);
            }
            else
            {
                SetOrientation(patientRotation, referenceTransform);
            }
		}

		#endregion

		#region IOrientationMutator Members

		/// <summary>
		/// Only the rotation elements of the frame-of-reference transform are chained with the new
		/// orientation, so its translation has no effect.
		/// </summary>
		public void SetOrientation(Matrix44 orientation,
		                           Matrix44 frameOfReferenceTransform)
		{
			Orientation.Value = Matrix44.ConnectSpaces(frameOfReferenceTransform.RotationElements(), orientation);
		}

		#endregion

		#region IImageRotationMutator Members

		public void SetImageRotation(double imageRotationInRadians)
		{
			ImageRotation.Value = imageRotationInRadians;
		}

		#endregion

		#region IIntersectionPointMutator Members
		public void SetIntersectionPoint(Vector3 intersectionPoint,
										 Matrix44 frameOfReferenceTransform)
		{
			// The point arrives in another frame of reference and is brought into this one with
			// the inverse transform.
			var point = frameOfReferenceTransform.Invert().Transform(intersectionPoint);

			// Old minus new point of interest, turned into an in-plane offset and subtracted from
			// the viewpoint. Example: old (0, 0, 0), new (5, 0, 0), identity orientations and zero
			// rotation give a delta of (-5, 0, 0), so the viewpoint grows by (5, 0, 0).
			var intersectionPointDelta = PointOfInterest.Value - point;

			// Both inputs change inside one BulkModifyTransformInputs call, so the transforms take
			// them as a single modification rather than two separate updates.
			_transforms.BulkModifyTransformInputs(() =>
				{
				    _viewpoint.Value -= (Vector3)RotatedImagePanOffsetFromPatientSpaceTranslation(intersectionPointDelta);
					PointOfInterest.Value = point;
				}
			);
		}
		#endregion

		/// <summary>
		/// Erosion and view dimensions are read from the scale factors, so they share state with
		/// the zoom calculations.
		/// </summary>
		public override IReadWriteState<int> ImageErosionInRelativeToViewZoomMode
		{
			get { return _zoomAndImageToViewScaleFactors.ImageErosionInRelativeToViewZoomMode; }
		}

		public override IReadOnlyState<IntegerSize2> ViewDimensions
		{
			get { return _zoomAndImageToViewScaleFactors.ViewDimensions; }
		}

		public override ITransforms Transforms
		{
			get { return _transforms; }
		}

		protected IReadWriteState<Vector3> Pan
		{
			get { return _pan; }
		}
		
		protected IReadWriteState<double> ImageRotation
		{
			get { return _imageRotation; }
		}

		public IMultiResolutionReadOnlyState<Matrix44> UserPlaneOrientation
		{
			get { return _userPlaneOrientation; }
		}

		/// <summary>
		/// Set once in the constructor from the default intersection point, volume properties and
		/// user plane orientation.
		/// </summary>
		public IInvalidatingReadOnlyState<Vector3> DefaultPan { get; private set; }

		public IInvalidatingReadOnlyState<Vector3> DefaultIntersectionPoint { get; private set; }

		public IInvalidatingReadOnlyState<Vector3> InvariantViewpoint
		{
			get { return _invariantViewpoint; }
		}

		/// <summary>
		/// Polygon of the inflated volume bounds cut by the view plane, in view coordinates, since
		/// CentreView compares its centre with the view centre.
		/// </summary>
		public IInvalidatingReadOnlyState<Polygon> VolumeViewPlaneIntersection { get; private set; }
	}

	/// <summary>
	/// Patient-to-image matrix, recomputed from the intersection point, patient rotation and plane
	/// orientation, which are registered as named inputs.
	/// </summary>
	public class PatientToImageTransform : DerivedTransformState
	{
		private IReadOnlyState<Vector3> _intersectionPoint;
		private IReadOnlyState<Matrix44> _rotation;
		private IReadOnlyState<Matrix44> _planeOrientation;

		public PatientToImageTransform(
			IReadOnlyState<Vector3> intersectionPoint,
			IReadOnlyState<Matrix44> rotation,
			IReadOnlyState<Matrix44> planeOrientation
			)
		{
			if (intersectionPoint == null) throw new ArgumentNullException("intersectionPoint");
			if (rotation == null) throw new ArgumentNullException("rotation");
			if (planeOrientation == null) throw new ArgumentNullException("planeOrientation");

			_intersectionPoint = intersectionPoint;
			_rotation = rotation;
			_planeOrientation = planeOrientation;

			AcceptInput("IntersectionPoint", _intersectionPoint);
			AcceptInput("Rotation", _rotation);
			AcceptInput("PlaneOrientation", _planeOrientation);
		}

		/// <summary>
		/// Only the rotation elements of the rotation about the intersection point are kept, so the
		/// only translation in the result is the shift that sends the intersection point to the
		/// origin before the plane orientation is applied.
		/// </summary>
		protected override Matrix44 DoComputation()
		{
			//Rotate in patient space about the intersection point, then rotate to the plane orientation
			var patientRotationAboutIntersectionPoint = Matrix44.ConnectSpaces(
				Matrix44.Translate(_intersectionPoint.Value.Negate()),
				_rotation.Value,
				Matrix44.Translate(_intersectionPoint.Value)
			);

			return Matrix44.ConnectSpaces(
				Matrix44.Translate(_intersectionPoint.Value.Negate()),
				patientRotationAboutIntersectionPoint.RotationElements(),
				_planeOrientation.Value
			);
		}
	}
}
