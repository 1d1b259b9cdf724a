/*
 * Provides the transform manager for an SPR view by building a full MprTransformManager around
 * fixed inputs and delegating most of the work to it. CreateTransformManager derives the unscaled
 * image size from the volume and its voxel size. It also computes one constant plane transform
 * aligned to the volume's row and column axes and passes it, with a constant flag, a default
 * orientation and an SPR default intersection point, into the MPR factory. Pan, centring,
 * viewpoint, view size, erosion and the transform chain all come from that inner manager.
 * Orientation changes are limited to pure rotations, and intersection points are snapped to the
 * centre of the nearest sorted image.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Linq;
using Valvaren.Hrs.Common.Dictionary.ReadWriteStateId;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Mpr.Transform
{
    /// <summary>
    /// Implements the pan, viewpoint, intersection-point and orientation mutators. The base class
    /// holds the orientation and point-of-interest states, and _imageOrientation is written
    /// together with Orientation in SetOrientation.
    /// </summary>
    public class SprTransformManager : TransformManager, IPanMutator, IViewpointMutator, IIntersectionPointMutator, IOrientationMutator
    {		
        /// <summary>
        /// Images in view order; SetIntersectionPoint reads the current value on every call and
        /// needs at least one image in it.
        /// </summary>
        private readonly IReadOnlyState<ImmutableCollection<IImage>> _imagesSortedInViewDirection;
        private readonly IReadWriteState<Matrix44> _imageOrientation;
        private readonly IReadOnlyState<Size2> _unscaledImageSizeInMM;
        /// <summary>
        /// Inner manager that owns the transform chain; every delegating member goes through it.
        /// </summary>
        private readonly MprTransformManager _mprTransformManager;

        /// <summary>
        /// Being private, this is reached only through Create and CreateTransformManager, which
        /// build the inner MPR manager and the image-size state first; orientation and
        /// pointOfInterest go to the base class.
        /// </summary>
        private SprTransformManager(IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirection,
                                    IReadWriteState<Matrix44> orientation,
                                    IReadWriteState<Vector3> pointOfInterest,
                                    IReadOnlyState<Size2> unscaledImageSizeInMM,
                                    MprTransformManager mprTransformManager,
                                    IReadWriteState<Matrix44> imageOrientation)
            : base(orientation, pointOfInterest)
        {
            imagesSortedInViewDirection.CheckNotNull("imagesSortedInViewDirection");
            unscaledImageSizeInMM.CheckNotNull("unscaledImageSizeInMM");
            imageOrientation.CheckNotNull("imageOrientation");
            
            _imagesSortedInViewDirection = imagesSortedInViewDirection;
            _imageOrientation = imageOrientation;
            // This is the same VolumeImageSize instance handed to the MPR factory, so
            // ImageSizeInMM and the inner manager work from one size state.
            _unscaledImageSizeInMM = unscaledImageSizeInMM;
            _mprTransformManager = mprTransformManager;
        }

        /// <summary>
        /// Runs CreateTransformManager and keeps only the manager, dropping the zoom scale factors
        /// and zoom mutator that it also returns.
        /// </summary>
        public static SprTransformManager Create(IVolume3d volume3D,
                                                 IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirection,
                                                 IPatientOrientationLabelsProvider labelsProvider,
                                                 IReadWriteState<Zoom> zoom,
                                                 IReadWriteState<Vector3> imagePan,
                                                 IReadWriteState<double> imageRotation,
                                                 IReadWriteState<Matrix44> orientation,
                                                 IReadWriteState<Vector3> pointOfInterest,
                                                 IReadWriteState<Vector3> viewpoint,
                                                 IReadOnlyState<double> monitorPixelsPerMM,
                                                 IReadOnlyState<IntegerSize2> viewSize,
                                                 IReadOnlyState<VolumeProperties> volumeProperties,
                                                 IReadOnlyState<Bounds3> inflatedVolumeBounds,
                                                 IReadWriteState<Matrix44> imageOrientation)
        {
            return CreateTransformManager(volume3D, imagesSortedInViewDirection, labelsProvider, zoom, imagePan, imageRotation, orientation, pointOfInterest, viewpoint, monitorPixelsPerMM, viewSize, volumeProperties, inflatedVolumeBounds, imageOrientation).TransformManager;
        }


        public static TransformManagerFactoryResult<SprTransformManager> CreateTransformManager(IVolume3d volume3D,
                                                                                                IReadOnlyState<ImmutableCollection<IImage>> imagesSortedInViewDirection,
                                                                                                IPatientOrientationLabelsProvider labelsProvider,
                                                                                                IReadWriteState<Zoom> zoom,
                                                                                                IReadWriteState<Vector3> imagePan,
                                                                                                IReadWriteState<double> imageRotation,
                                                                                                IReadWriteState<Matrix44> orientation,
                                                                                                IReadWriteState<Vector3> pointOfInterest,
                                                                                                IReadWriteState<Vector3> viewpoint,
                                                                                                IReadOnlyState<double> monitorPixelsPerMM,
                                                                                                IReadOnlyState<IntegerSize2> viewSize,
                                                                                                IReadOnlyState<VolumeProperties> volumeProperties,
                                                                                                IReadOnlyState<Bounds3> inflatedVolumeBounds,
                                                                                                IReadWriteState<Matrix44> imageOrientation)
        {
            // Voxel size is a state derived from volumeProperties rather than a value read once
            // here.
            var voxelDimensionMM = volumeProperties.Derived(vp => vp.VoxelDimensionMM);
            var unscaledImageSizeInMM = new VolumeImageSize(volume3D, voxelDimensionMM);
            // Computed once from volume3D at creation and wrapped as a constant, so the SPR plane
            // stays aligned with the volume's row and column axes and cannot be changed through
            // this state.
            var planeTransform = ConstantState.Create<Matrix44>(CalculateVolumeImageAlignedOrientation(volume3D));
            // The constant true and the default Orientation fix those two MPR inputs. The erosion
            // state is created here, starts at SprDefaultImageErosion, and is later exposed
            // through ImageErosionInRelativeToViewZoomMode.
            var mprTransformFactoryResult = MprTransformManager.CreateTransformManager(labelsProvider,
                                                                         zoom,
                                                                         ConstantState.Create<bool>(true),
                                                                         imagePan,
                                                                         imageRotation,
                                                                         orientation,
                                                                         pointOfInterest,
                                                                         viewpoint,
                                                                         ConstantState.Create<Orientation>(default(Orientation)),
                                                                         planeTransform,
                                                                         monitorPixelsPerMM,
                                                                         viewSize,
                                                                         unscaledImageSizeInMM,
                                                                         volumeProperties,
                                                                         inflatedVolumeBounds,
                                                                         ResetViewPolicy.CreateDefaultSprIntersectionPointState(volume3D),
                                                                         new ReadWriteState<int>(ZoomAndImageToViewScaleFactors.SprDefaultImageErosion));

            // The SPR manager wraps the inner MPR manager, while the zoom factors and zoom mutator
            // are passed through from the MPR result unchanged, so zooming an SPR view goes
            // straight to the MPR code.
            return TransformManagerFactoryResult.Create(new SprTransformManager(imagesSortedInViewDirection, orientation, pointOfInterest, unscaledImageSizeInMM, mprTransformFactoryResult.TransformManager, imageOrientation),
                                                        mprTransformFactoryResult.ZoomAndImageToViewScaleFactors,
                                                        mprTransformFactoryResult.ZoomMutator);
        }        

        /// <summary>
        /// Pan, centring and viewpoint calls go straight to the inner MPR manager with no
        /// SPR-specific handling.
        /// </summary>
        public void SetImagePan(Vector3 pan)
        {
            _mprTransformManager.SetImagePan(pan);
        }

        public void CentreView()
        {
            _mprTransformManager.CentreView();
        }

        public void SetViewpoint(Vector3? viewpoint, bool invariant)
        {
            _mprTransformManager.SetViewpoint(viewpoint, invariant);
        }

        /// <summary>
        /// Combines the frame of reference's rotation with the requested orientation and rejects
        /// any result that is not a pure rotation. Otherwise it updates image orientation and then
        /// Orientation. Because the throw comes before both writes, a rejected call leaves both
        /// states unchanged.
        /// </summary>
        public void SetOrientation(Matrix44 orientation, Matrix44 frameOfReferenceTransform)
        {
            // Only the rotation part of frameOfReferenceTransform is used, so its translation
            // never reaches the SPR orientation.
            var transform = Matrix44.ConnectSpaces(frameOfReferenceTransform.RotationElements(), orientation);
            // A matrix equals its own rotation elements only when it carries no non-rotation
            // terms; any such term makes this test fail.
            if(!transform.Equals(transform.RotationElements()))
            {
                throw new InvalidOperationException("Unable to apply non-rotationary transform to SPR");
            }
            SetImageOrientationFromPatientOrientation(transform);
            Orientation.Value = transform;
        }

        /// <summary>
        /// Maps an image orientation back to a patient orientation by conjugating with the inner
        /// manager's current UserPlaneOrientation in the opposite order to
        /// SetImageOrientationFromPatientOrientation. With an unchanged UserPlaneOrientation, the
        /// two calls undo each other.
        /// </summary>
        public Matrix44 GetPatientOrientationFromImageOrientation(Matrix44 imageOrientation)
        {
            var uprInverse = _mprTransformManager.UserPlaneOrientation.Value;
            return Matrix44.ConnectSpaces(uprInverse, imageOrientation, uprInverse.Invert());
        }

        /// <summary>
        /// Moves the intersection point onto the image plane nearest to the requested point along
        /// the view direction, then hands that image's centre to the MPR manager.
        /// </summary>
        public void SetIntersectionPoint(Vector3 intersectionPoint, Matrix44 frameOfReferenceTransform)
        {
            // Brings the point out of its frame of reference into this view's space by applying
            // the inverse transform.
            var viewPoint = frameOfReferenceTransform.Invert().Transform(intersectionPoint);
            var transforms = Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace);
            // The look direction of the view-to-patient transform is the normal along which depths
            // are measured below.
            var viewNormal = transforms.Value.GetViewLook();
            var distanceAlongViewNormal = viewPoint.ExtentInDirection(viewNormal);
            // Keys each image centre by its depth along the view normal. ToDictionary throws
            // ArgumentException if two centres have exactly the same depth, and the dictionary is
            // empty when there are no images.
            var intersectionPointDistanceMap = _imagesSortedInViewDirection.Value
                                                                           .Select(image => image.ImageCenterInMM())
                                                                           .ToDictionary(center => center.ExtentInDirection(viewNormal), center => center);
            // Example: centre depths 0, 2.5 and 5 with the point at depth 3.4 give distances 3.4,
            // 0.9 and 1.6, so the centre at 2.5 comes first.
            var distancesToViewPoint = intersectionPointDistanceMap.Keys
                                                                   .OrderBy(distance => Math.Abs(distance - distanceAlongViewNormal));
            // First throws InvalidOperationException when there are no images.
            var nearestPoint = distancesToViewPoint.First();
            var pointOnAnImagePlane = intersectionPointDistanceMap[nearestPoint];
            // The whole image centre is passed, not just its depth, so the requested point's
            // in-plane position is replaced. Identity is used because the point was already
            // converted out of its frame of reference above.
            _mprTransformManager.SetIntersectionPoint(pointOnAnImagePlane, Matrix44.Identity);
        }


        /// <summary>
        /// Erosion state created in CreateTransformManager and held by the inner manager.
        /// </summary>
        public override IReadWriteState<int> ImageErosionInRelativeToViewZoomMode
        {
            get
            {
                return _mprTransformManager.ImageErosionInRelativeToViewZoomMode;
            }
        }

        public override IReadOnlyState<IntegerSize2> ViewDimensions
        {
            get
            {
                return _mprTransformManager.ViewDimensions;
            }
        }

        /// <summary>
        /// Unscaled image size from VolumeImageSize; the inner MPR manager was built with this same
        /// state.
        /// </summary>
        public IReadOnlyState<Size2> ImageSizeInMM
        {
            get
            {
                return _unscaledImageSizeInMM;
            }
        }

        /// <summary>
        /// Transform chain of the inner manager; SetIntersectionPoint reads its view-to-patient
        /// transform from here.
        /// </summary>
        public override ITransforms Transforms
        {
            get
            {
                return _mprTransformManager.Transforms;
            }
        }

        public IInvalidatingReadOnlyState<Vector3> DefaultIntersectionPoint
        {
            get
            {
                return _mprTransformManager.DefaultIntersectionPoint;
            }
        }
        
        /// <summary>
        /// Builds a matrix from the volume's row, column and slab axes and returns its inverse,
        /// which maps patient space into an image space aligned with the volume.
        /// </summary>
        private static Matrix44 CalculateVolumeImageAlignedOrientation(IVolume3d volume)
        {
            var columnOrientation = volume.ColumnOrientation.Normalize();
            var rowOrientation = volume.RowOrientation.Normalize();
            // The slab axis is the row-by-column cross product, normalised after the product
            // because the raw axes are used. Swapping the operands would flip its sign and mirror
            // the image space.
            var slabOrientation = volume.RowOrientation.CrossProduct(volume.ColumnOrientation).Normalize();

            // Transform from image space to patient space
            var planeTransform = Matrix44.LinearCombination(rowOrientation, columnOrientation, slabOrientation);

            // Transform from patient space to image space
            var orientationMatrix = planeTransform.Invert();

            // Only the rotation elements are kept, so no translation goes into the constant plane
            // transform.
            return orientationMatrix.RotationElements();
        }

        /// <summary>
        /// Reads UserPlaneOrientation at call time, so the stored image orientation reflects the
        /// user plane in force when SetOrientation ran.
        /// </summary>
        private void SetImageOrientationFromPatientOrientation(Matrix44 patientOrientation)
        {
            var uprInverse = _mprTransformManager.UserPlaneOrientation.Value;
            _imageOrientation.Value = Matrix44.ConnectSpaces(uprInverse.Invert(), patientOrientation, uprInverse);
        }
    }
}
