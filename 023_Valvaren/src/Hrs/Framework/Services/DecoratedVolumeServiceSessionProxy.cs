/*
 * Implements the volume service session client by routing each call through two hooks that a
 * derived class supplies. Each public member builds an outer action for HandleServiceCall. That
 * action asks QueryServiceMethod for the session and gives it an inner lambda, which makes the
 * real call on that session. Return values and out values are written by the inner lambda into
 * locals that start at their type's default. So a call whose lambda never runs, or whose failure
 * HandleServiceCall absorbs, returns null, false, zero or the default enum value instead of
 * throwing. Every member is virtual, so one operation can be handled differently without rewriting
 * the rest.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.ServiceModel;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// A volume service client whose every call is handed, as an action on the session, to the
    /// session a derived class supplies (QueryServiceMethod), wrapped in that class's own error
    /// handling (HandleServiceCall).
    /// </summary>
    internal abstract class DecoratedVolumeServiceSessionProxy : IVolumeServiceSessionClient
    {
        /// <summary>
        /// Runs an action on the session the call is meant for.
        /// </summary>
        protected abstract Action<Action<IVolumeServiceSessionClient>> QueryServiceMethod { get; }

        /// <summary>
        /// Runs one service call, translating or rethrowing its failures.
        /// </summary>
        protected abstract void HandleServiceCall(Action serviceCall);

        public virtual void LoadImages(VolumeInformation volumeInformation)
        {
            // The QueryServiceMethod getter is read inside the outer lambda, so a failure while
            // choosing the session also passes through HandleServiceCall. After that the void
            // calls return nothing to check, so a failure that HandleServiceCall absorbs leaves no
            // trace for the caller.
            HandleServiceCall(() => QueryServiceMethod(service => service.LoadImages(volumeInformation)));
        }

        public virtual IBuffer<ushort> RenderMpr(int width, int height, Matrix44 volumeToViewTransform, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels)
        {
            // Stays null unless the inner lambda assigns it, so callers must be ready for a null
            // buffer.
            IBuffer<ushort> result = default(IBuffer<ushort>);
            // The result is read as soon as HandleServiceCall returns. The derived class must
            // therefore run the action before returning, or the value never reaches the caller.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.RenderMpr(width, height, volumeToViewTransform, slabRenderingMode, sliceCount, sliceSpacingVoxels)));
            return result;
        }

        public virtual IBuffer<uint> RenderVR(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            IBuffer<uint> result = default(IBuffer<uint>);
            // All fifteen arguments go to the session in the same order. The sculpt collection is
            // captured by reference, not rebuilt.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.RenderVR(width, height, volumeToViewTransform, patientToVolumeTransform, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace, downsizeLevel, superSampling, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain)));
            return result;
        }

        public virtual IBuffer<ushort> RenderIP(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            IBuffer<ushort> result = default(IBuffer<ushort>);
            // Same capture pattern as RenderMpr, with the projection mode and clipped bounds in
            // place of the VR transfer settings.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.RenderIP(width, height, volumeToViewTransform, patientToVolumeTransform, projectionMode, clippedVolumeBoundsInVolumeSpace, downsizeLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain)));
            return result;
        }

        public virtual void Abort()
        {
            // The abortable client interfaces expect Reset before the next render once a render
            // has been aborted. This proxy only forwards each call and does not enforce that
            // order.
            HandleServiceCall(() => QueryServiceMethod(service => service.Abort()));
        }

        public virtual void Reset()
        {
            // Reset goes through the same wrapping as Abort. It is a separate call, so the two
            // never share one HandleServiceCall.
            HandleServiceCall(() => QueryServiceMethod(service => service.Reset()));
        }

        public virtual void SetDomain(Domain type, BitVolume domain)
        {
            // The BitVolume reference is passed to the session as it is. Any copying or
            // serialization belongs to the session, not to this method.
            HandleServiceCall(() => QueryServiceMethod(service => service.SetDomain(type, domain)));
        }

        public virtual void InitializeVolumeAnalysis(System.Collections.Generic.IEnumerable<Domain> domains)
        {
            // The sequence is captured, not enumerated, here. A lazy sequence is therefore
            // evaluated only when, and if, the session walks it.
            HandleServiceCall(() => QueryServiceMethod(service => service.InitializeVolumeAnalysis(domains)));
        }

        public virtual void SetSegmentationThreadCount(int segmentationThreadCount)
        {
            // The count is forwarded as given. No range check happens at this layer, so zero or
            // negative values reach the session unchanged.
            HandleServiceCall(() => QueryServiceMethod(service => service.SetSegmentationThreadCount(segmentationThreadCount)));
        }

        public virtual void SetBoneSegmentationAnatomicalRegion(DomainObjects.AnatomicalRegion anatomicalRegion)
        {
            HandleServiceCall(() => QueryServiceMethod(service => service.SetBoneSegmentationAnatomicalRegion(anatomicalRegion)));
        }

        public virtual void SetDimmingInterval(Range dimmingInterval)
        {
            HandleServiceCall(() => QueryServiceMethod(service => service.SetDimmingInterval(dimmingInterval)));
        }

        public virtual void SaveMprTo(Payload payload, EndpointAddress10 callbackAddress, int widthInPixels, int heightInPixels, Matrix44 volumeToViewTransform, Matrix44 viewToPatientTransform, OrientationDescription orientationDescription, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM, string frameOfReferenceId, double window, double level, double? rescaleSlope, double? rescaleIntercept, PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
        {
            // The contract marks SaveMprTo as one-way, so when HandleServiceCall returns the
            // capture may still be running. Its outcome arrives through callbackAddress, not
            // through this method.
            HandleServiceCall(() => QueryServiceMethod(service => service.SaveMprTo(payload, callbackAddress, widthInPixels, heightInPixels, volumeToViewTransform, viewToPatientTransform, orientationDescription, slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM, frameOfReferenceId, window, level, rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus)));
        }

        public virtual void SaveMprSeriesTo(Payload payload, EndpointAddress10 callbackAddress, int widthInPixels, int heightInPixels, Matrix44[] volumeToViewTransform, Matrix44[] viewToPatientTransform, OrientationDescription orientationDescription, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM, string frameOfReferenceId, double window, double level, double? rescaleSlope, double? rescaleIntercept, PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
        {
            // Both transform arrays are forwarded unchanged. The proxy does not compare their
            // lengths with each other or with the image count.
            HandleServiceCall(() => QueryServiceMethod(service => service.SaveMprSeriesTo(payload, callbackAddress, widthInPixels, heightInPixels, volumeToViewTransform, viewToPatientTransform, orientationDescription, slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM, frameOfReferenceId, window, level, rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus)));
        }

        public virtual void SaveVRTo(Payload payload, EndpointAddress10 callbackAddress, Byte[] combinedOverlayBitmap, double pixelsPerMm, IntegerSize2 sizeInPixels, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            // The overlay bitmap is captured by reference. Changing the array before the session
            // has read it could change what is saved.
            HandleServiceCall(() => QueryServiceMethod(service => service.SaveVRTo(payload, callbackAddress, combinedOverlayBitmap, pixelsPerMm, sizeInPixels, volumeToViewTransform, patientToVolumeTransform, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace, downsizeLevel, superSampling, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain)));
        }

        public virtual void SaveIPTo(Payload payload, EndpointAddress10 callbackAddress, Byte[] combinedOverlayBitmap, IntegerSize2 sizeInPixels, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, byte[] brightnessTable)
        {
            // The brightness table is forwarded as is. ColorLookup clamps values above its last
            // entry, but this proxy checks nothing about the table.
            HandleServiceCall(() => QueryServiceMethod(service => service.SaveIPTo(payload, callbackAddress, combinedOverlayBitmap, sizeInPixels, volumeToViewTransform, patientToVolumeTransform, projectionMode, clippedVolumeBoundsInVolumeSpace, downsizeLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, brightnessTable)));
        }

        public virtual uint[] ComputeVolumeHistogram(int interval, bool useWholeRange)
        {
            uint[] result = default(uint[]);
            // The histogram is null when the call did not complete, which is different from an
            // array of zero counts.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.ComputeVolumeHistogram(interval, useWholeRange)));
            return result;
        }

        public virtual WindowLevel EstimateWindowLevel(RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
        {
            // When the call did not complete, the default WindowLevel comes back, so the caller
            // cannot tell it from a real estimate.
            WindowLevel result = default(WindowLevel);
            HandleServiceCall(() => QueryServiceMethod(service => result = service.EstimateWindowLevel(rescaleSlopeAndIntercept)));
            return result;
        }

        public virtual bool TryGetVRTargetCoordinate(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView, IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, out Vector3 pointHitInVolumeSpace)
        {
            bool result = default(bool);
            // C# forbids using an out parameter inside a lambda. A local is captured instead and
            // copied out afterwards.
            Vector3 pointHitInVolumeSpaceResult = default(Vector3);
            HandleServiceCall(() => QueryServiceMethod(service => result = service.TryGetVRTargetCoordinate(width, height, volumeToViewTransform, patientToVolumeTransform, pointOfInterestInView, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, out pointHitInVolumeSpaceResult)));
            // This copy runs on every path out of the method, so the out value is always assigned.
            // If the lambda never ran, it holds the default Vector3 and the method returns false.
            pointHitInVolumeSpace = pointHitInVolumeSpaceResult;
            return result;
        }

        public virtual bool TryGetIPTargetCoordinate(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, out Vector3 pointHitInVolumeSpace)
        {
            bool result = default(bool);
            Vector3 pointHitInVolumeSpaceResult = default(Vector3);
            // Same out-parameter relay as the VR hit test. A false result with a zero point can
            // mean either no hit or a call that did not complete.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.TryGetIPTargetCoordinate(width, height, volumeToViewTransform, patientToVolumeTransform, pointOfInterestInView, projectionMode, clippedVolumeBoundsInVolumeSpace, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, out pointHitInVolumeSpaceResult)));
            pointHitInVolumeSpace = pointHitInVolumeSpaceResult;
            return result;
        }

        public virtual int ImagesToLoad()
        {
            int result = default(int);
            // ImagesToLoad and ImagesLoaded are two separate session calls, so a pair read one
            // after the other is not one snapshot. If ImagesToLoad returns 0 because its call did
            // not complete, a progress ratio such as 5 / 0 needs a guard.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.ImagesToLoad()));
            return result;
        }

        public virtual int ImagesLoaded()
        {
            int result = default(int);
            // Returns 0 on an incomplete call, which also looks like nothing loaded yet.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.ImagesLoaded()));
            return result;
        }

        public virtual int VolumeDataCookie()
        {
            int result = default(int);
            // An incomplete call yields 0. A caller that compares cookies to spot new volume data
            // sees that as a change whenever the previous value was not 0.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.VolumeDataCookie()));
            return result;
        }

        public virtual IntegerRange DataRange()
        {
            IntegerRange result = default(IntegerRange);
            // Yields the default IntegerRange when the call did not complete.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.DataRange()));
            return result;
        }

        public virtual bool OriginalPixelDataIsSigned()
        {
            bool result = default(bool);
            // Falls back to false, which reads as unsigned data if the call did not complete.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.OriginalPixelDataIsSigned()));
            return result;
        }

        public virtual CompressionInfo? WorstImageCompression()
        {
            CompressionInfo? result = default(CompressionInfo?);
            // Null here means either that the session reported no compression or that the call did
            // not complete. The caller cannot tell the two apart.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.WorstImageCompression()));
            return result;
        }

        public virtual SegmentationStatus BodyDomainStatus()
        {
            SegmentationStatus result = default(SegmentationStatus);
            // The enum's default value stands in for an incomplete call as well as for a real
            // status with that value.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.BodyDomainStatus()));
            return result;
        }

        public virtual SegmentationStatus BoneDomainStatus()
        {
            SegmentationStatus result = default(SegmentationStatus);
            // Same default fallback as BodyDomainStatus, read through a separate session call.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.BoneDomainStatus()));
            return result;
        }

        public virtual ResourcesStatus ResourcesAvailableForVolume()
        {
            ResourcesStatus result = default(ResourcesStatus);
            // Yields the default ResourcesStatus when the call did not complete.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.ResourcesAvailableForVolume()));
            return result;
        }

        public virtual void Connect()
        {
            // Connect goes through the same hooks as every other call. A derived class whose
            // session lookup needs a live connection must handle that in QueryServiceMethod.
            HandleServiceCall(() => QueryServiceMethod(service => service.Connect()));
        }

        public virtual void ConfigureLogging(TraceMode traceMode)
        {
            // The trace mode is forwarded without change.
            HandleServiceCall(() => QueryServiceMethod(service => service.ConfigureLogging(traceMode)));
        }

        public virtual bool HasBackgroundWork()
        {
            bool result = default(bool);
            // An incomplete call reports false, so a caller waiting for background work to finish
            // could stop waiting early.
            HandleServiceCall(() => QueryServiceMethod(service => result = service.HasBackgroundWork()));
            return result;
        }

        public virtual void Shutdown()
        {
            // Shutdown uses the same wrapping. Whether later calls still reach a session after it
            // depends on the derived class's QueryServiceMethod.
            HandleServiceCall(() => QueryServiceMethod(service => service.Shutdown()));
        }
    }
}
