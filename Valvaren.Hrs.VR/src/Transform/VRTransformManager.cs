using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.VR.Transform
{
    /// <summary>
    /// Manages the VR view transforms and also serves as the pan and orientation mutator used when
    /// views are linked.
    /// </summary>
    public class VRTransformManager : TransformManager, IPanMutator, IOrientationMutator
    {
        private readonly IReadWriteState<Vector3> _imagePan;
        private readonly IReadOnlyState<Bounds3> _clippedVolumeBoundsInVolume;

        private readonly ITransforms _transforms;
        private readonly ZoomAndImageToViewScaleFactors _zoomAndImageToViewScaleFactors;

        private VRTransformManager(
            IReadWriteState<Vector3> imagePan, IReadWriteState<Matrix44> orientation, IReadWriteState<Vector3> pointOfInterest, 
            IReadOnlyState<IntegerSize2> viewSize, IReadOnlyState<IntegerSize2> secondaryCaptureViewSize, IReadOnlyState<Bounds3> clippedVolumeBoundsInVolume, 
            IReadOnlyState<VolumeProperties> volumeProperties, IReadOnlyState<Matrix44> volumeToPatient, 
            ZoomAndImageToViewScaleFactors zoomAndImageToViewScaleFactors)
            :
            base(orientation, pointOfInterest)
        {
            PreconditionHelper.CheckNotNull(imagePan, "imagePan");
            PreconditionHelper.CheckNotNull(orientation, "orientation");
            PreconditionHelper.CheckNotNull(pointOfInterest, "pointOfInterest");
            PreconditionHelper.CheckNotNull(clippedVolumeBoundsInVolume, "clippedVolumeBoundsInVolume");
            PreconditionHelper.CheckNotNull(volumeProperties, "volumeProperties");
            PreconditionHelper.CheckNotNull(zoomAndImageToViewScaleFactors, "zoomAndImageToViewScaleFactors");

            _imagePan = imagePan;
            _clippedVolumeBoundsInVolume = clippedVolumeBoundsInVolume; 
            _zoomAndImageToViewScaleFactors = zoomAndImageToViewScaleFactors;

            // The volume center is derived from the volume properties, so the rotation pivot
            // follows any change of the loaded volume.
            var volumeCenter = volumeProperties.Derived(volumeProperties2 => volumeProperties2.VolumeCenterInPatientSpace);
            var patientToImageTransform = new VRPatientToImageTransform(orientation, volumeCenter);

            // Both image-to-view transforms read the same pan and scale states, so panning or
            // zooming the view also changes the export framing.
            var imageToViewTransform = new VRImageToViewTransform(_imagePan, _zoomAndImageToViewScaleFactors.PatientMMToMonitorPixels, viewSize);
            var imageToSecondaryCaptureViewTransform = new VRImageToSecondaryCaptureViewTransform(_imagePan, _zoomAndImageToViewScaleFactors.PatientMMToMonitorPixels, viewSize, secondaryCaptureViewSize);

            // The on-screen transforms and the secondary capture transforms share the same
            // volume-to-patient and patient-to-image stages. They differ only in the image-to-view
            // stage, so an exported image keeps the orientation shown on screen.
            _transforms = ForSpaces.VolumeToView(volumeToPatient,patientToImageTransform,imageToViewTransform);
            SecondaryCaptureTransforms = ForSpaces.VolumeToView(volumeToPatient, patientToImageTransform, imageToSecondaryCaptureViewTransform);
        }

        /// <summary>
        /// Get erosion of current image
        /// </summary>
        public override IReadWriteState<int> ImageErosionInRelativeToViewZoomMode
        {
            get { return _zoomAndImageToViewScaleFactors.ImageErosionInRelativeToViewZoomMode; }
        }

        /// <summary>
        /// Gets the dimensions of the parent view port cleverly derived from all transforms.
        /// </summary>
        /// <value>
        /// The dimensions of the parent view port
        /// </value>
        public override IReadOnlyState<IntegerSize2> ViewDimensions
        {
            get { return _zoomAndImageToViewScaleFactors.ViewDimensions; }
        }

        /// <summary>
        /// The Transforms as determined by the inputs
        /// </summary>
        /// <returns>The transforms</returns>
        public override ITransforms Transforms
        {
            get { return _transforms; }
        }

        /// <summary>
        /// Gets the transform from volume to secondary capture view.
        /// </summary>
        /// <value>
        /// The transform from volume to secondary capture view.
        /// </value>
        public ITransforms SecondaryCaptureTransforms { get; private set; }
      
        /// <summary>
        /// Get the pan of this image from the image pan
        /// </summary>
        protected IReadWriteState<Vector3> Pan
        {
            get { return _imagePan; }
        }

        /// <summary>
        /// Builds all transforms that are dependant on VRViewState (and the corresponding inputs). 
        /// </summary>
        /// <param name="imagePan">View translation</param>
        /// <param name="orientation">Rotation of the volume (VR-specific)</param>
        /// <param name="pointOfInterest">Arbitrary point transform is based around (this is in image/patient space.)</param>
        /// <param name="zoom">A state representing the zoom of the view</param>
        /// <param name="monitorPixelsPerMM">Measure of the monitor to determine how much zoom is required</param>
        /// <param name="viewSize">Size of this view control</param>
        /// <param name="secondaryCaptureViewSize">Size of secondary capture view control</param>
        /// <param name="clippedVolumeBoundsInVolume">Clipped volume bounds transform</param>
        /// <param name="volumeProperties">Properties of the volume data set</param>
        /// <returns>Transform manager manages transforms between a number of frames of reference associated with this view, used for zooming, panning orienting.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "No need to check null. The check is done on the derived state inside VolumePropertiesDerivedState")]
        public static VRTransformManager Create(IReadWriteState<Zoom> zoom, IReadWriteState<Vector3> imagePan, IReadWriteState<Matrix44> orientation, IReadWriteState<Vector3> pointOfInterest, 
            IReadOnlyState<double> monitorPixelsPerMM, IReadOnlyState<IntegerSize2> viewSize, IReadOnlyState<IntegerSize2> secondaryCaptureViewSize, IReadOnlyState<Bounds3> clippedVolumeBoundsInVolume, IReadOnlyState<VolumeProperties> volumeProperties)
        {
            // Only the manager is returned here; callers that also need the scale factors or the
            // zoom mutator should use CreateTransformManager.
            var transformManagerResult = CreateTransformManager(zoom, imagePan, orientation, pointOfInterest, monitorPixelsPerMM, viewSize, secondaryCaptureViewSize, clippedVolumeBoundsInVolume, volumeProperties);        
            return transformManagerResult.TransformManager;            
        }

        /// <summary>
        /// Creates a set of transform objects that are dependant on VRViewState (and the corresponding inputs). 
        /// </summary>
        /// <param name="imagePan">View translation</param>
        /// <param name="orientation">Rotation of the volume (VR-specific)</param>
        /// <param name="pointOfInterest">Arbitrary point transform is based around (this is in image/patient space.)</param>
        /// <param name="zoom">A state representing the zoom of the view</param>
        /// <param name="monitorPixelsPerMM">Measure of the monitor to determine how much zoom is required</param>
        /// <param name="viewSize">Size of this view control</param>
        /// <param name="secondaryCaptureViewSize">Size of secondary capture view control</param>
        /// <param name="clippedVolumeBoundsInVolume">Clipped volume bounds transform</param>
        /// <param name="volumeProperties">Properties of the volume data set</param>
        /// <returns>
        /// Transform manager manages transforms between a number of frames of reference associated
        /// with this view, used for zooming, panning and orienting.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "No need to check null. The check is done on the derived state inside VolumePropertiesDerivedState")]
        public static TransformManagerFactoryResult<VRTransformManager> CreateTransformManager(IReadWriteState<Zoom> zoom, IReadWriteState<Vector3> imagePan, IReadWriteState<Matrix44> orientation, IReadWriteState<Vector3> pointOfInterest,
           IReadOnlyState<double> monitorPixelsPerMM, IReadOnlyState<IntegerSize2> viewSize, IReadOnlyState<IntegerSize2> secondaryCaptureViewSize, IReadOnlyState<Bounds3> clippedVolumeBoundsInVolume, IReadOnlyState<VolumeProperties> volumeProperties)        
        {
            var volumeToPatientTransform = volumeProperties.Derived(o => o.VolumeToPatientTransform);
            var zoomAndImageToViewScaleFactors = CreateZoomAndImageToViewScaleFactors(zoom, monitorPixelsPerMM, viewSize, clippedVolumeBoundsInVolume, volumeProperties, volumeToPatientTransform);

            var transformManager = new VRTransformManager(imagePan, orientation, pointOfInterest, viewSize, secondaryCaptureViewSize, clippedVolumeBoundsInVolume, volumeProperties, volumeToPatientTransform, zoomAndImageToViewScaleFactors);
            // The zoom mutator is built after the manager because it needs the manager's finished
            // transforms.
            var zoomMutator = new ZoomMutator(zoomAndImageToViewScaleFactors, transformManager.Transforms, imagePan, transformManager);
            return TransformManagerFactoryResult.Create(transformManager, zoomAndImageToViewScaleFactors, zoomMutator);
        }

        /// <summary>
        /// Creates a set of zoom and image to view scale factors that are dependant on VRViewState (and the corresponding inputs). 
        /// </summary>
        /// <param name="zoom">A state representing the zoom of the view</param>
        /// <param name="monitorPixelsPerMM">Measure of the monitor to determine how much zoom is required</param>
        /// <param name="viewSize">Size of this view control</param>
        /// <param name="clippedVolumeBoundsInVolume">Clipped volume bounds transform</param>
        /// <param name="volumeProperties">Properties of the volume data set</param>
        /// <param name="volumeToPatient">Transform mapping volume to patient space</param>
        /// <returns>
        /// The zoom and image to view scale factors.
        /// </returns>
        public static ZoomAndImageToViewScaleFactors CreateZoomAndImageToViewScaleFactors(IReadWriteState<Zoom> zoom, 
            IReadOnlyState<double> monitorPixelsPerMM, IReadOnlyState<IntegerSize2> viewSize,
            IReadOnlyState<Bounds3> clippedVolumeBoundsInVolume, IReadOnlyState<VolumeProperties> volumeProperties, IReadOnlyState<Matrix44> volumeToPatient)
        {
            // The unscaled image size comes from the full volume dimensions, while the erosion
            // size below comes from the clipped bounds.
            var imageSize = new UnscaledImageSize(volumeProperties.Derived(volume => volume.VolumeDimensionsInPatientSpace));
            var erosionSize = new UnscaledImageSize(
                new DelegateDerivedState<Bounds3, Matrix44, Vector3>(clippedVolumeBoundsInVolume, volumeToPatient,
                    (localClippedVolumeBoundsInVolume, localvolumeToPatient) =>
                    {
                        // Transform33 applies only the rotation and scale part of the matrix to
                        // the extent vector. A rotation or axis flip can make components negative,
                        // so each one is made absolute. For example, an extent of (10, 20, 30)
                        // under a 90 degree turn about Z becomes (-20, 10, 30), which is stored as
                        // (20, 10, 30).
                        var erosionSizeInPatient = localvolumeToPatient.Transform33(localClippedVolumeBoundsInVolume.Dimensions);
                        return new Vector3(Math.Abs(erosionSizeInPatient.X), Math.Abs(erosionSizeInPatient.Y), Math.Abs(erosionSizeInPatient.Z));

                    }));

            // Each manager gets its own erosion state, starting at the VR default, so changing
            // erosion in one view does not affect other views.
            ReadWriteState<int> vrImageErosion = new ReadWriteState<int>(ZoomAndImageToViewScaleFactors.VrDefaultImageErosion);            
            return new ZoomAndImageToViewScaleFactors(zoom, new ReadWriteState<bool>(true), monitorPixelsPerMM, viewSize, volumeProperties.Derived(o => o.VoxelDimensionMM), imageSize, erosionSize, vrImageErosion);
        }

        /// <summary>
        /// Computes the new patient rotation given a specified rotation and point in patient space.
        /// </summary>
        /// <param name="rotationInPatient">Rotation matrix to apply to current patient rotation</param>
        /// <param name="pointInPatient">Point in patient that rotation should be centered around</param>
        /// <param name="currentPatientRotation">Current patient rotation</param>
        /// <param name="volumeCenter">The center of the volume</param>
        public static Matrix44 ComputePatientRotationAboutPoint(Matrix44 rotationInPatient, Vector3 pointInPatient, Matrix44 currentPatientRotation, Vector3 volumeCenter)
        {
            // The extra rotation is conjugated by a translation built from the volume center minus
            // the pick point, so the point under the cursor stays fixed instead of the volume
            // center. If the point equals the volume center, both translations are zero and the
            // rotation is applied unchanged.
            var relativeVolumeCenter = volumeCenter - pointInPatient;
            var pointRelativeRotationToApply = Matrix44.ConnectSpaces(Matrix44.Translate(relativeVolumeCenter), rotationInPatient,
                                                                      Matrix44.Translate(relativeVolumeCenter.Negate()));
            // The new rotation is composed onto the current one, so repeated calls accumulate.
            return currentPatientRotation.Multiply(pointRelativeRotationToApply);
        }

        public void SetImagePan(Vector3 pan)
        {
            Pan.Value = pan;
        }

        /// <summary>
        /// Centers the view.
        /// </summary>
        public void CentreView()
        {
            // The bounds center is projected with the current volume-to-image transform, which
            // already includes the pan. The new pan is the negation of that result, so this
            // assumes the projected point does not depend on the pan.
            var transform = Transforms.GetTransform(TransformSpaceIds.VolumeSpace, TransformSpaceIds.ImageSpace);
            // The clipped bounds are used, so centring targets the visible part of the volume, not
            // the whole data set.
            var centerInView = transform.Value.Transform(_clippedVolumeBoundsInVolume.Value.Center);
            Pan.Value = new Vector3(0, 0, 0).Subtract(centerInView);
        }

        public void SetOrientation(Matrix44 orientation, Matrix44 frameOfReferenceTransform)
        {
            // Only the rotation part of the frame-of-reference transform is combined, so a
            // translation between linked frames is never carried into the orientation.
            Orientation.Value = Matrix44.ConnectSpaces(orientation, frameOfReferenceTransform.RotationElements());
        }
    }
}
