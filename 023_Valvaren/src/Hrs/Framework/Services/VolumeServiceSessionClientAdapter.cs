/*
 * Presents an IVolumeServiceSession through the IVolumeServiceSessionClient interface by
 * forwarding every member to one wrapped session with the same arguments, in the same order. Only
 * the three Render methods change a result: each calls ReadBuffer on the returned value, giving
 * IBuffer<ushort> for MPR and IP and IBuffer<uint> for VR. The wrapped session is the only state;
 * it is set once in the constructor and never replaced. There is no try/catch, so any exception
 * from the session reaches the caller unchanged. Any rule about call order, such as not calling
 * Reset during a render, has to be kept by callers, because the adapter adds no locking or checks.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.ServiceModel;

using Valvaren.Hrs.Core;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
    // ----------------------
    //  VolumeServiceSessionClientAdapter
    // ----------------------

    /// <summary>
    /// Implements a volume service session using a client proxy.
    /// </summary>
    internal class VolumeServiceSessionClientAdapter: IVolumeServiceSessionClient
    {
        /// <summary>
        /// Readonly, so every call made through this adapter, for its whole lifetime, reaches the
        /// same session instance.
        /// </summary>
        private readonly IVolumeServiceSession _adapted;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adapted"> The session to adapt. May not be null. </param>
        public VolumeServiceSessionClientAdapter(IVolumeServiceSession adapted)
        {
            // The value stored is whatever PreconditionHelper.CheckNotNull returns for the
            // argument; "adapted" is passed so the check can name the parameter.
            _adapted = PreconditionHelper.CheckNotNull(adapted, "adapted");
        }

        /// <summary>
        /// The adapted session.
        /// </summary>
        public IVolumeServiceSession Adapted
        {
            get
            {
                // Returns the same instance that every member forwards to. Calls made on it
                // directly skip this adapter, so Render results then come back unconverted,
                // without the ReadBuffer step.
                return _adapted;
            }
        }

        #region IVolumeLoader Members

        public void LoadImages(VolumeInformation volumeInformation)
        {
            // The adapter checks nothing here; how a null or unusable volumeInformation is handled
            // is left entirely to the wrapped session.
            _adapted.LoadImages(volumeInformation);
        }

        #endregion

        #region IRenderingClient Members

        public IBuffer<ushort> RenderMpr(int width, int height, Matrix44 volumeToViewTransform, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels)
        {
            // The session's result is read as ushort elements. That element type must match what
            // the session produced for MPR; changing it here changes the buffer type every caller
            // of RenderMpr receives.
            return _adapted.RenderMpr(width, height, volumeToViewTransform, slabRenderingMode, sliceCount, sliceSpacingVoxels).ReadBuffer<ushort>();
        }

        public IBuffer<uint> RenderVR(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            // VR is the only render read with uint elements, unlike the ushort buffers of
            // RenderMpr and RenderIP, so the three methods cannot share one buffer type.
            return _adapted.RenderVR(width, height, volumeToViewTransform, patientToVolumeTransform, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace, downsizeLevel, superSampling, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain).ReadBuffer<uint>();
        }

        public IBuffer<ushort> RenderIP(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            // IP output is read as ushort, the same element type as RenderMpr, even though its
            // parameter list is closer to RenderVR's.
            return _adapted.RenderIP(width, height, volumeToViewTransform, patientToVolumeTransform, projectionMode, clippedVolumeBoundsInVolumeSpace, downsizeLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain).ReadBuffer<ushort>();
        }

        #endregion

        #region IAbortable Members

        public void Abort()
        {
            // Forwarded at once. The adapter keeps no per-operation state, so it has nothing of
            // its own to cancel or clear.
            _adapted.Abort();
        }

        #endregion

        #region IVolumeServiceSession Members

        /// <summary>
        /// Resets the current volume loaded in
        /// the VolumeService.  Not safe to call this while there is an ongoing
        /// render or segmentation operation.
        /// </summary>
        public void Reset()
        {
            // The adapter itself is not reset; it keeps the same session reference, so later calls
            // still go to the session that was just reset.
            _adapted.Reset();
        }

        /// <summary>
        /// Allows the client to set the domain mask for the volume.
        /// </summary>
        /// <param name="type"> -- The domain type. </param>
        /// <param name="domain"> -- Bitvolume representing the domain. </param>
        public void SetDomain(Domain type, BitVolume domain)
        {
            // The domain type and bit volume are passed through as given; the adapter neither
            // copies nor checks the BitVolume.
            _adapted.SetDomain(type, domain);
        }

        public void InitializeVolumeAnalysis(System.Collections.Generic.IEnumerable<Domain> domains)
        {
            // The domains sequence is handed over as is; if it is a lazy enumerable, the session
            // decides when and how often it is enumerated.
            _adapted.InitializeVolumeAnalysis(domains);
        }

        public void SetSegmentationThreadCount(int segmentationThreadCount)
        {
            // No range check is done here, so zero or negative counts reach the session unchanged.
            _adapted.SetSegmentationThreadCount(segmentationThreadCount);
        }

        public void SetBoneSegmentationAnatomicalRegion(DomainObjects.AnatomicalRegion anatomicalRegion)
        {
            _adapted.SetBoneSegmentationAnatomicalRegion(anatomicalRegion);
        }

        public void SetDimmingInterval(Range dimmingInterval)
        {
            // The dimming interval is forwarded without any check of its bounds.
            _adapted.SetDimmingInterval(dimmingInterval);
        }

        public void SaveMprTo(Payload payload, EndpointAddress10 callbackAddress, int widthInPixels, int heightInPixels, Matrix44 volumeToViewTransform, Matrix44 viewToPatientTransform, OrientationDescription orientationDescription, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM, string frameOfReferenceId, double window, double level, double? rescaleSlope, double? rescaleIntercept, PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
        {
            // Unlike RenderMpr, this returns nothing, and no ReadBuffer step happens here. Any
            // output is left to the session, which receives the payload and callbackAddress.
            _adapted.SaveMprTo(payload, callbackAddress, widthInPixels, heightInPixels, volumeToViewTransform, viewToPatientTransform, orientationDescription, slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM, frameOfReferenceId, window, level, rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus);
        }

        public void SaveMprSeriesTo(Payload payload, EndpointAddress10 callbackAddress, int widthInPixels, int heightInPixels, Matrix44[] volumeToViewTransform, Matrix44[] viewToPatientTransform, OrientationDescription orientationDescription, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM, string frameOfReferenceId, double window, double level, double? rescaleSlope, double? rescaleIntercept, PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
        {
            // Both transform arrays are passed as the same references, with no check that they are
            // non-null or of equal length; pairing entries by index is left to the session.
            _adapted.SaveMprSeriesTo(payload, callbackAddress, widthInPixels, heightInPixels, volumeToViewTransform, viewToPatientTransform, orientationDescription, slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM, frameOfReferenceId, window, level, rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus);
        }

        public void SaveVRTo(Payload payload, EndpointAddress10 callbackAddress, Byte[] combinedOverlayBitmap, double pixelsPerMm, IntegerSize2 sizeInPixels, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            // The overlay bitmap array and all render settings go through untouched; pixelsPerMm
            // and sizeInPixels are not checked against each other here.
            _adapted.SaveVRTo(payload, callbackAddress, combinedOverlayBitmap, pixelsPerMm, sizeInPixels, volumeToViewTransform, patientToVolumeTransform, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace, downsizeLevel, superSampling, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain);
        }

        public void SaveIPTo(Payload payload, EndpointAddress10 callbackAddress, Byte[] combinedOverlayBitmap, IntegerSize2 sizeInPixels, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, byte[] brightnessTable)
        {
            // brightnessTable is forwarded by reference along with the other arguments; the
            // adapter does not read or copy it.
            _adapted.SaveIPTo(payload, callbackAddress, combinedOverlayBitmap, sizeInPixels, volumeToViewTransform, patientToVolumeTransform, projectionMode, clippedVolumeBoundsInVolumeSpace, downsizeLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, brightnessTable);
        }

        public uint[] ComputeVolumeHistogram(int interval, bool useWholeRange)
        {
            // The array the session returns is returned directly, so the caller gets that same
            // array object, not a copy made by the adapter.
            return _adapted.ComputeVolumeHistogram(interval, useWholeRange);
        }

        public WindowLevel EstimateWindowLevel(RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
        {
            // The estimate comes entirely from the session; rescaleSlopeAndIntercept is passed
            // without change.
            return _adapted.EstimateWindowLevel(rescaleSlopeAndIntercept);
        }

        public bool TryGetVRTargetCoordinate(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView, IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, out Vector3 pointHitInVolumeSpace)
        {
            // The out argument is passed straight through, so the hit point the session assigns
            // reaches the caller, and the bool result is returned unchanged.
            return _adapted.TryGetVRTargetCoordinate(width, height, volumeToViewTransform, patientToVolumeTransform, pointOfInterestInView, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, out pointHitInVolumeSpace);
        }

        public bool TryGetIPTargetCoordinate(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, out Vector3 pointHitInVolumeSpace)
        {
            // Same pass-through as TryGetVRTargetCoordinate, but with the IP projection settings
            // in place of the VR intensity parameters.
            return _adapted.TryGetIPTargetCoordinate(width, height, volumeToViewTransform, patientToVolumeTransform, pointOfInterestInView, projectionMode, clippedVolumeBoundsInVolumeSpace, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, out pointHitInVolumeSpace);
        }

        #endregion

        #region IVolumeStates Members

        public int ImagesToLoad()
        {
            // Each of these state getters queries the session afresh, because the adapter caches
            // nothing. Two consecutive reads, such as ImagesToLoad then ImagesLoaded, are separate
            // calls and may describe different moments.
            return _adapted.ImagesToLoad();
        }

        public int ImagesLoaded()
        {
            return _adapted.ImagesLoaded();
        }

        public int VolumeDataCookie()
        {
            // The cookie value comes straight from the session; the adapter does not compare it
            // with any earlier value.
            return _adapted.VolumeDataCookie();
        }

        public IntegerRange DataRange()
        {
            return _adapted.DataRange();
        }

        public bool OriginalPixelDataIsSigned()
        {
            return _adapted.OriginalPixelDataIsSigned();
        }

        public CompressionInfo? WorstImageCompression()
        {
            // The nullable result passes through as it is, so a null from the session stays null
            // for the caller.
            return _adapted.WorstImageCompression();
        }

        public SegmentationStatus BodyDomainStatus()
        {
            // Body and bone statuses are fetched by separate calls and are not read together as
            // one snapshot.
            return _adapted.BodyDomainStatus();
        }

        public SegmentationStatus BoneDomainStatus()
        {
            return _adapted.BoneDomainStatus();
        }

        #endregion

        #region IVolumeLoadingStates Members

        public ResourcesStatus ResourcesAvailableForVolume()
        {
            // The session's resource status is returned unchanged.
            return _adapted.ResourcesAvailableForVolume();
        }

        #endregion
        #region IControlVolumeServiceSession Members

        public void Connect()
        {
            // The connection state belongs to the session. The adapter stays usable as an object
            // whatever this call does.
            _adapted.Connect();
        }

        public void ConfigureLogging(TraceMode traceMode)
        {
            // traceMode is forwarded unchanged; the adapter keeps no logging configuration of its
            // own.
            _adapted.ConfigureLogging(traceMode);
        }

        public bool HasBackgroundWork()
        {
            // The answer comes from the session on each call; nothing is remembered between calls.
            return _adapted.HasBackgroundWork();
        }
        public void Shutdown()
        {
            // Shutdown goes only to the session. The adapter keeps its reference afterwards, so
            // any later call would still be forwarded to the shut-down session.
            _adapted.Shutdown();
        }

        #endregion        
    }
}
