/*
 * Serves one loaded image volume to WCF clients. It answers state queries, renders MPR, VR and IP
 * images into pixel buffers, ray-casts view points back into volume coordinates, estimates a
 * window and level from a histogram, and saves rendered views as derived images or secondary
 * captures through callback clients. Public members check disposal and validate sizes, then call
 * private static helpers. Each helper holds the data manager's image stack read lock, plus the
 * lock of the renderer it uses, while that renderer runs. Errors are mapped to FaultException
 * types. Dispose tears down the background series pool, the renderers, the data manager and the
 * memory manager in a fixed order.
 */
using IAborter = Ok.Rendering.IAborter;
using Aborter = Ok.Rendering.Aborter;
using AnatomicalRegion = Valvaren.Hrs.DomainObjects.AnatomicalRegion;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Logging;
using Valvaren.Hrs.Services.Client;
using Ok.Analysis;
using Ok.Primitives;
using Ok.Rendering;
using OkRendering = Ok.Rendering;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;

namespace Valvaren.Hrs.Framework.Services
{
    using StatusCode = Ok.Rendering.StatusCode;

    /// <summary>
    /// Abstract base for a volume service session: subclasses supply VolumeLoader and may override
    /// the virtual hooks. Each instance owns a VolumeDataManager, a memory manager and one renderer
    /// or raycaster per mode. Each renderer is paired with its own lock object, so calls of the
    /// same mode run one at a time while different modes may overlap.
    /// </summary>
    public abstract class VolumeServiceBase : IVolumeServiceSession, IVolumeService, IVolumeLoader, IVolumeServices,
        IAbortVolumeRendering, IRenderMpr, IRenderVr, IRenderIp, IVolumeSegmentationService,
        ICaptureDerivedImageAndSeriesMpr, ICaptureIp, ICaptureVr, IHitTestIp, IHitTestVr, IQueryImagePixelData,
        IVolumeStates, IVolumeLoadingStates, IVolumeSegmentationStates, IControlVolumeServiceSession, IDisposable
    {
        /// <summary>
        /// Raised by Shutdown so the host can end the service; nothing in this class disposes the
        /// instance in response.
        /// </summary>
        public event EventHandler<EventArgs> ServiceShutdownRequest;

        /// <summary>
        /// Shared by every instance and by the static helpers; DerivedImageCapture keeps a logger
        /// of its own.
        /// </summary>
        private static readonly ILog _Log = LogManager.GetLogger(typeof(VolumeServiceBase));

        /// <summary>
        /// Static, so Initializer.Initialize runs once per process rather than once per instance;
        /// the constructor and every renderer factory call Initialize before building anything.
        /// </summary>
        private static bool _Initialized = false;

        /// <summary>
        /// Identifies this service in the logging-configured message and in every logged fault.
        /// </summary>
        private readonly string _id;

        /// <summary>
        /// Used for interactive MPR renders and single MPR saves, always under _mprRendererLock;
        /// background series saves build their own renderer instead of using this one.
        /// </summary>
        private IMprRenderer _mprRenderer;
        private IVrRenderer _vrRenderer;
        private IVrRaycaster _vrRaycaster;
        private IIpVrRenderer _ipVrRenderer;
        private IIpVrRaycaster _ipVrRaycaster;
        /// <summary>
        /// Holds the image stack and its read lock, the computed state values, the histogram and
        /// the segmentation results; almost every operation reads through it, and Dispose sets it
        /// to null.
        /// </summary>
        private VolumeDataManager _dataManager;
        private IMemoryManager _memoryManager;
        private IResourcesStatusManager _resourcesStatusManager;
        private bool _disposed;

        /// <summary>
        /// One lock object per renderer or raycaster field; Dispose takes the same lock before
        /// disposing that object, so it waits for a render already inside the lock to return.
        /// </summary>
        private object _mprRendererLock = new object();
        /// <summary>
        /// Seen only by queued MPR series saves; Dispose aborts it so series still running end as
        /// Canceled before the pool is disposed.
        /// </summary>
        private Aborter _saveMprSeriesAborter = new Aborter();
        /// <summary>
        /// Shared by interactive RenderMpr, RenderVR and RenderIP, and controlled by Abort and
        /// Reset; saves pass null or the series aborter and ray casts pass none, so this one never
        /// stops them.
        /// </summary>
        private Aborter _rendererAborter = new Aborter();
        private object _vrRendererLock = new object();
        private object _vrRaycasterLock = new object();
        private object _ipVrRendererLock = new object();
        private object _ipVrRaycasterLock = new object();
        /// <summary>
        /// Maps a WCF session ID to that session's callback channel; guarded by locking the
        /// dictionary itself and pruned of channels that are no longer open each time GetCallbacks
        /// runs.
        /// </summary>
        private Dictionary<string, IVolumeEvents> _callbackDictionary = new Dictionary<string, IVolumeEvents>();
        /// <summary>
        /// Runs SaveMprSeriesTo work items; HasBackgroundWork reports whether it is busy, and
        /// Dispose disposes it.
        /// </summary>
        private IDisposableThreadPool _saveMprSeriesThreadPool;

        /// <summary>
        /// Supplied by the subclass; LoadImages forwards to it after the disposal check.
        /// </summary>
        protected abstract IVolumeLoader VolumeLoader { get; }

        /// <summary>
        /// Order matters here: Initialize prepares the rendering library first, MemoryManager must
        /// be set before ResourcesStatusManager and the VolumeAnalyzer are built from it, and the
        /// data manager receives GetCallbacks as a delegate rather than a list so it can ask for
        /// the currently open client channels later. The injected renderers, raycasters and thread
        /// pool all become owned by this instance and are disposed by Dispose.
        /// </summary>
        protected internal VolumeServiceBase(string id, IMemoryManager memoryManager, IMprRenderer mprRenderer, IVrRenderer vrRenderer, IVrRaycaster vrRaycaster, IIpVrRenderer ipVRRenderer, IIpVrRaycaster ipVRRaycaster, IDisposableThreadPool saveMprSeriesThreadPool)
        {
            _id = id;
            Initialize();
            MemoryManager = memoryManager;
            ResourcesStatusManager = new ResourcesStatusManager(MemoryManager);
            _dataManager = new VolumeDataManager(ResourcesStatusManager, GetCallbacks, new VolumeSegmentation(new VolumeAnalyzer(MemoryManager)));
            _mprRenderer = mprRenderer;
            _vrRenderer = vrRenderer;
            _ipVrRenderer = ipVRRenderer;
            _vrRaycaster = vrRaycaster;
            _ipVrRaycaster = ipVRRaycaster;
            _saveMprSeriesThreadPool = saveMprSeriesThreadPool;
        }

        /// <summary>
        /// Passes false, so the finalizer only marks the instance disposed and leaves renderers,
        /// pool and managers untouched.
        /// </summary>
        ~VolumeServiceBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Must run inside a WCF operation, because AddCallbackFromCurrentSession reads
        /// OperationContext.Current; a second Connect from the same session keeps the first
        /// registered channel.
        /// </summary>
        public void Connect()
        {
            ThrowIfDisposed();
            AddCallbackFromCurrentSession();
        }

        /// <summary>
        /// Configures the process-wide local log at the trace level carried by traceMode, then
        /// records the change with this service's ID.
        /// </summary>
        public void ConfigureLogging(TraceMode traceMode)
        {
            ThrowIfDisposed();
            LoggingConfigurator.Configure(LogFile.LocalLog, traceMode);
            _Log.Info(string.Format(CultureInfo.InvariantCulture,
                "Logging configured as [{0}] for {1}.", traceMode.TraceLevel, _id));
        }

        /// <summary>
        /// True while the series-save thread pool still reports work, so a host can wait for
        /// background saves before shutting down.
        /// </summary>
        public bool HasBackgroundWork()
        {
            ThrowIfDisposed();
            return _saveMprSeriesThreadPool.HasWork;
        }

        /// <summary>
        /// Only raises ServiceShutdownRequest with empty arguments; the service is not disposed
        /// here.
        /// </summary>
        public void Shutdown()
        {
            ThrowIfDisposed();
            EventHelper.RaiseEvent(ServiceShutdownRequest, this, EventArgs.Empty);
        }

        public void LoadImages(VolumeInformation volumeInformation)
        {
            ThrowIfDisposed();
            VolumeLoader.LoadImages(volumeInformation);
        }

        public int ImagesToLoad()
        {
            ThrowIfDisposed();
            // Each state getter reads the current Value of a computed state held by the data
            // manager; none of them takes the image stack lock here.
            int imagesToLoad = _dataManager.State.ImagesToLoad.Value;
            return imagesToLoad;
        }

        /// <summary>
        /// The virtual getters can be overridden; ComputeVolumeHistogram relies on ImagesLoaded and
        /// DataRange, so an override changes its behaviour too.
        /// </summary>
        public virtual int ImagesLoaded()
        {
            ThrowIfDisposed();
            return _dataManager.State.ImagesLoaded.Value;
        }

        public virtual int VolumeDataCookie()
        {
            ThrowIfDisposed();
            return _dataManager.State.VolumeDataCookie.Value;
        }

        public virtual IntegerRange DataRange()
        {
            ThrowIfDisposed();
            return _dataManager.State.DataRange.Value;
        }

        public virtual bool OriginalPixelDataIsSigned()
        {
            ThrowIfDisposed();
            return _dataManager.State.OriginalPixelDataIsSigned.Value;
        }

        public ResourcesStatus ResourcesAvailableForVolume()
        {
            ThrowIfDisposed();
            ResourcesStatus status = _dataManager.State.ResourcesAvailableForVolume.Value;
            return status;
        }

        public CompressionInfo? WorstImageCompression()
        {
            ThrowIfDisposed();
            return _dataManager.State.WorstImageCompression.Value;
        }

        /// <summary>
        /// Segmentation status comes from the segmentation object's own state, separate from the
        /// volume loading state read above.
        /// </summary>
        public SegmentationStatus BodyDomainStatus()
        {
            ThrowIfDisposed();
            return _dataManager.Segmentation.State.BodyDomainStatus.Value;
        }

        public SegmentationStatus BoneDomainStatus()
        {
            ThrowIfDisposed();
            return _dataManager.Segmentation.State.BoneDomainStatus.Value;
        }

        /// <summary>
        /// Marks the shared interactive aborter; the render helpers pass it to the renderer and
        /// check HasAborted before and after rendering, so an interactive render that sees it ends
        /// in VolumeServiceCallAbortedFault. No disposal check is made here.
        /// </summary>
        public void Abort()
        {
            _rendererAborter.Abort();
        }

        /// <summary>
        /// Clears the aborted mark on the shared aborter so the HasAborted checks in the render
        /// helpers no longer refuse interactive renders.
        /// </summary>
        public void Reset()
        {
            _rendererAborter.Reset();
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "Cannot leak internal memory buffer outside of scope.")]
        public Stream RenderMpr(int width, int height, Matrix44 volumeToViewTransform,
            ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels)
        {
            ThrowIfDisposed();
            // Two bytes per pixel for 16-bit grayscale: a 512 by 256 request gives a 262144-byte
            // buffer, exactly the size RenderVolumeForMpr insists on.
            IBuffer<UInt16> destinationBuffer = GetDestinationBuffer<UInt16>(width, height, 2);
            try
            {
                // Runs under _mprRendererLock with the shared aborter; negative sizes and buffer
                // mismatches are thrown by the helper and reach the general catch below, where
                // they become VolumeServiceFault.
                RenderVolumeForMpr(_mprRenderer, _mprRendererLock, _rendererAborter,
                    _dataManager, destinationBuffer, width, height,
                    volumeToViewTransform, slabRenderingMode, sliceCount, sliceSpacingVoxels);
            }
            catch (RendererAbortedException)
            {
                // An abort gets its own fault type, distinct from the VolumeServiceFault used for
                // every other non-critical error.
                throw new FaultException<VolumeServiceCallAbortedFault>(new VolumeServiceCallAbortedFault());
            }
            catch (Exception exception)
            {
                // Exceptions that IsCritical reports are rethrown unchanged; everything else is
                // logged with the service ID and wrapped in a VolumeServiceFault.
                if (exception.IsCritical())
                {
                    throw;
                }
                throw LogAndCreateFaultException(exception);
            }
            // The pixel buffer leaves this method as the returned stream and is not disposed here.
            return destinationBuffer.ToStream<UInt16>();
        }

        public void SaveMprTo(Payload payload, EndpointAddress10 callbackAddress,
            int widthInPixels, int heightInPixels, Matrix44 volumeToViewTransform,
            Matrix44 viewToPatientTransform, OrientationDescription orientationDescription,
            ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM,
            string frameOfReferenceId, double window, double level, double? rescaleSlope, double? rescaleIntercept,
            PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
        {
            ThrowIfDisposed();

            // Runs on the caller's thread with the shared MPR renderer and lock but a null
            // aborter, so Abort cannot stop it; the result or the failure goes to the client at
            // callbackAddress, never back through this call.
            DerivedImageCapture.SaveMprTo(
                payload, callbackAddress, _mprRenderer, _mprRendererLock, null,
                _dataManager, widthInPixels, heightInPixels, volumeToViewTransform, viewToPatientTransform,
                orientationDescription, slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM,
                frameOfReferenceId, window, level,
                rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus);
        }

        public void SaveMprSeriesTo(Payload payload, EndpointAddress10 callbackAddress,
            int widthInPixels, int heightInPixels, Matrix44[] volumeToViewTransform,
            Matrix44[] viewToPatientTransform, OrientationDescription orientationDescription,
            ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM,
            string frameOfReferenceId, double window, double level, double? rescaleSlope, double? rescaleIntercept,
            PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
        {
            ThrowIfDisposed();

            // Queued rather than run inline, so the call returns at once; progress and the final
            // outcome reach the client through the series client in DerivedImageCapture.
            _saveMprSeriesThreadPool.QueueUserWorkItem((state) =>
            {
                // Each work item builds and disposes its own MPR renderer and passes a fresh lock
                // object, so series saves never wait on _mprRendererLock; they still take the data
                // manager's image stack read lock.
                using (IMprRenderer mprRenderer = CreateMprRenderer())
                {
                    // _saveMprSeriesAborter is the only aborter these saves check, and only
                    // Dispose aborts it.
                    DerivedImageCapture.SaveMprSeriesTo(payload, callbackAddress,
                        mprRenderer, new object(), _saveMprSeriesAborter,
                        _dataManager, widthInPixels, heightInPixels, volumeToViewTransform, viewToPatientTransform,
                        orientationDescription, slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM,
                        frameOfReferenceId, window, level,
                        rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus);
                }
            }, new object());
        }

        public void SaveVRTo(Payload payload, EndpointAddress10 callbackAddress,
            byte[] combinedOverlayBitmap, double pixelsPerMm, IntegerSize2 sizeInPixels,
            Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
            IntensityTransform intensityTransform, Range imageDataValueRange,
            Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
            DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling,
            bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly,
            double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            ThrowIfDisposed();

            // Passes a null aborter, so this save cannot be aborted; it shares the VR renderer and
            // _vrRendererLock with RenderVR, so the two take turns. The callback channel comes
            // from the factory returned by GetServiceClientFactory.
            SecondaryCapture.SaveVRTo(GetServiceClientFactory(),
                payload, callbackAddress, _vrRenderer, _vrRendererLock, null,
                _dataManager, _dataManager.Segmentation.Domains, sizeInPixels, volumeToViewTransform,
                patientToVolumeTransform, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace,
                clippedVolumeBoundsInVolumeSpace, downsizeLevel, superSampling, doInvertedBodySegmentation, 
                doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, combinedOverlayBitmap);
        }

        public void SaveIPTo(Payload payload, EndpointAddress10 callbackAddress,
            byte[] combinedOverlayBitmap, IntegerSize2 sizeInPixels,
            Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
            ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace,
            DownsizeLevel downsizeLevel, bool doInvertedBodySegmentation, bool doBoneSegmentation, 
            bool showBodyDomainOnly, double boneDomainOpacity, 
            ImmutableCollection<UserSculptAction> sculptDomain, byte[] brightnessTable)
        {
            ThrowIfDisposed();

            // Same flow as SaveVRTo for the IP renderer; the brightness table colors the 16-bit IP
            // result before the overlay bitmap is drawn on top.
            SecondaryCapture.SaveIPTo(GetServiceClientFactory(),
                payload, callbackAddress, _ipVrRenderer, _ipVrRendererLock, null,
                _dataManager, _dataManager.Segmentation.Domains, sizeInPixels, volumeToViewTransform,
                patientToVolumeTransform, OkConversion.ToOkProjectionMode(projectionMode), clippedVolumeBoundsInVolumeSpace,
                downsizeLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly,
                boneDomainOpacity, sculptDomain, brightnessTable, combinedOverlayBitmap);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "Cannot leak internal memory buffer outside of scope.")]
        public Stream RenderVR(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            ThrowIfDisposed();

            // Sizes are checked before the buffer is allocated, so a negative dimension never
            // reaches GetDestinationBuffer; the failure comes back as a logged VolumeServiceFault.
            if (width < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "width"));
            }
            if (height < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "height"));
            }

            // Four bytes per pixel for ARGB32: 100 by 50 pixels gives a 20000-byte buffer, the
            // size RenderVolumeForVR checks.
            IBuffer<uint> destinationBuffer = GetDestinationBuffer<uint>(width, height, 4);
            try
            {
                // The super-sampling level becomes a sample count (Off 1, Low 2, High 4) inside
                // the try, so an unknown level also ends up as a VolumeServiceFault.
                RenderVolumeForVR(_vrRenderer, _vrRendererLock, _rendererAborter,
                    _dataManager, _dataManager.Segmentation.Domains, destinationBuffer, width, height,
                    volumeToViewTransform, patientToVolumeTransform, intensityTransform, imageDataValueRange,
                    volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace,
                    downsizeLevel, ConvertSuperSampling(superSampling), doInvertedBodySegmentation, 
                    doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain);
            }
            catch (RendererAbortedException)
            {
                throw new FaultException<VolumeServiceCallAbortedFault>(new VolumeServiceCallAbortedFault());
            }
            catch (Exception exception)
            {
                if (exception.IsCritical())
                {
                    throw;
                }

                throw LogAndCreateFaultException(exception);
            }

            return destinationBuffer.ToStream<uint>();
        }

        public bool TryGetVRTargetCoordinate(int width, int height, Matrix44 volumeToViewTransform,
            Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView, IntensityTransform intensityTransform,
            Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, bool doInvertedBodySegmentation,
            bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, out Vector3 pointHitInVolumeSpace)
        {
            ThrowIfDisposed();

            if (width < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "width"));
            }
            if (height < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "height"));
            }

            try
            {
                // Uses the VR raycaster and its own lock, with no aborter, so Abort has no effect;
                // no abort fault can arise here, and every non-critical error becomes
                // VolumeServiceFault.
                return TryGetVolumeTargetCoordinateForVR(_vrRaycaster, _vrRaycasterLock,
                    _dataManager, _dataManager.Segmentation.Domains, width, height,
                    volumeToViewTransform, patientToVolumeTransform, pointOfInterestInView, intensityTransform,
                    imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace, doInvertedBodySegmentation,
                    doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, out pointHitInVolumeSpace);
            }
            catch (Exception exception)
            {
                if (exception.IsCritical())
                {
                    throw;
                }

                throw LogAndCreateFaultException(exception);
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "Cannot leak internal memory buffer outside of scope.")]
        public Stream RenderIP(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
        {
            ThrowIfDisposed();

            if (width < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "width"));
            }
            if (height < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "height"));
            }

            // Two bytes per pixel for the 16-bit IP image, matching the size check in
            // RenderVolumeForIP.
            IBuffer<UInt16> destinationBuffer = GetDestinationBuffer<UInt16>(width, height, 2);
            try
            {
                // Width and height are packed into an IntegerSize2 and the projection mode passed
                // through OkConversion; the helper checks the area and buffer size again.
                RenderVolumeForIP(_ipVrRenderer, _ipVrRendererLock, _rendererAborter,
                    _dataManager, _dataManager.Segmentation.Domains, destinationBuffer, new IntegerSize2(width, height),
                    volumeToViewTransform, patientToVolumeTransform, OkConversion.ToOkProjectionMode(projectionMode), clippedVolumeBoundsInVolumeSpace, downsizeLevel,
                    doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain);
            }
            catch (RendererAbortedException)
            {
                throw new FaultException<VolumeServiceCallAbortedFault>(new VolumeServiceCallAbortedFault());
            }
            catch (Exception exception)
            {
                if (exception.IsCritical())
                {
                    throw;
                }

                throw LogAndCreateFaultException(exception);
            }

            return destinationBuffer.ToStream<UInt16>();
        }

        public bool TryGetIPTargetCoordinate(int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView, ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, out Vector3 pointHitInVolumeSpace)
        {
            ThrowIfDisposed();

            if (width < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "width"));
            }
            if (height < 0)
            {
                throw LogAndCreateFaultException(new ArgumentException("Argument cannot be less than zero.", "height"));
            }

            try
            {
                // Like TryGetVRTargetCoordinate, the IP ray cast has no aborter and converts the
                // projection mode through OkConversion before the helper sees it.
                return TryGetVolumeTargetCoordinateForIP(_ipVrRaycaster, _ipVrRaycasterLock,
                    _dataManager, _dataManager.Segmentation.Domains, width, height,
                    volumeToViewTransform, patientToVolumeTransform, pointOfInterestInView,
                    OkConversion.ToOkProjectionMode(projectionMode), clippedVolumeBoundsInVolumeSpace, doInvertedBodySegmentation,
                    doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, out pointHitInVolumeSpace);
            }
            catch (Exception exception)
            {
                if (exception.IsCritical())
                {
                    throw;
                }

                throw LogAndCreateFaultException(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification =
            "This property is inconsistenly executed, so we cannot throw unchecked exceptions from an unknown call " +
            "stack. Therefore, we will wrap any exceptions from this specially in a checked exception.")]
        public virtual UInt32[] ComputeVolumeHistogram(int interval, bool useWholeRange)
        {
            ThrowIfDisposed();

            // With nothing loaded there is no histogram to compress, so the call fails with a
            // logged VolumeServiceFault.
            if (ImagesLoaded() == 0)
            {
                throw LogAndCreateFaultException(new NotSupportedException("Unable to compute volume histogram as no images are currently loaded."));
            }

            // VolumeHistogram is virtual; by default it returns the data manager's histogram,
            // which the code below and EstimateWindowLevel index by stored pixel value.
            UInt32[] histogram = VolumeHistogram();

            // Bins can only be merged, never split, so asking for more bins than the histogram has
            // is refused; this exception is thrown without the fault wrapping used above.
            if (histogram.Length < interval)
            {
                throw new NotSupportedException("Unable to increase the size of the histogram");
            }
            // With the whole range and an equal bin count there is nothing to merge, so the
            // histogram is returned as is.
            if (useWholeRange && histogram.Length == interval)
            {
                return histogram;
            }

            // useWholeRange compresses every bin from 0 to the last index; otherwise only bins
            // inside the volume's current DataRange are summed and the rest are ignored.
            IntegerRange histogramRange = useWholeRange ? new IntegerRange(0, histogram.Length - 1) : DataRange();
            UInt32[] compressedHistogram = new UInt32[interval];

            // Each output bin sums a fixed run of consecutive input bins, rounded up so the range
            // fits in interval bins: a Length of 1000 with interval 256 gives ceil(3.90625) = 4,
            // so offsets 0 to 3 land in bin 0, 4 to 7 in bin 1, and trailing bins may stay zero.
            int histogramItemsPerCompressedHistogramItem =
                (int)Math.Ceiling(histogramRange.Length / (double)interval);

            for (int histogramIndex = histogramRange.Min; histogramIndex <= histogramRange.Max; ++histogramIndex)
            {
                int compressedHistogramIndex = (histogramIndex - histogramRange.Min) / histogramItemsPerCompressedHistogramItem;
                // checked makes a bin total above UInt32.MaxValue throw OverflowException instead
                // of wrapping round to a small count.
                checked
                {
                    compressedHistogram[compressedHistogramIndex] += histogram[histogramIndex];
                }
            }

            return compressedHistogram;
        }

        public WindowLevel EstimateWindowLevel(RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
        {
            ThrowIfDisposed();

            // Asks for 65536 bins over the whole range, which returns the uncompressed histogram
            // when it has exactly that many entries; this throws when no images are loaded or the
            // histogram is shorter.
            UInt32[] histogram = ComputeVolumeHistogram(65536, true);

            IntegerRange dataRange = DataRange();
            // With an empty data range there is nothing to measure, so a fixed window and level
            // are returned before the histogram is scanned.
            if (dataRange.IsEmpty)
            {
                return new WindowLevel(65535, 0);
            }

            // Choose a level that maximizes contrast between null-transparent regions and others:
            {
                // first, count the non-empty histogram bins:
                int nonEmptyBins = 0;
                // Counts distinct stored values that occur at all in the data range; the outlier
                // budget below is a share of this count, not of voxels.
                for (int i = dataRange.Min; i <= dataRange.Max; i++)
                {
                    if (histogram[i] > 0)
                    {
                        nonEmptyBins++;
                    }
                }
                // One percent of occupied bins, truncated: 1000 occupied bins give 10, and fewer
                // than 100 give 0, so only the first occupied bin from each end is then examined.
                int percentileThreshold = (int)(0.010 * nonEmptyBins);

                // second, use this threshold as a starting point for histogram normalization:
                int percentileGapThreshold = (int)(0.1 * dataRange.Length);
                // A gap counts as large when longer than a tenth of the data range Length, so a
                // Length of 4000 gives 400; each bound starts at its end of the full range and
                // only moves past such a gap.
                int normalizedMin = dataRange.Min;
                {
                    int found = 0;
                    int foundGap = 0;
                    // Walks upward, stopping once more than percentileThreshold occupied bins are
                    // seen; an occupied bin after more than percentileGapThreshold empty bins
                    // becomes the new lower bound. With threshold 10, gap limit 400 and values at
                    // 0 and from 1000 upward, 999 empty bins precede 1000, so normalizedMin
                    // becomes 1000 and the stray 0 is dropped.
                    for (int i = dataRange.Min; i <= dataRange.Max && found <= percentileThreshold; i++)
                    {
                        if (histogram[i] == 0)
                        {
                            foundGap++;
                        }
                        else
                        {
                            if (foundGap > percentileGapThreshold)
                            {
                                normalizedMin = i;
                            }
                            foundGap = 0;
                            found++;
                        }
                    }
                }
                int normalizedMax = dataRange.Max;
                {
                    int found = 0;
                    int foundGap = 0;
                    // Mirror of the upward scan from Max: with the same limits, a Max of 3999
                    // holding a stray value and data ending at 3000 leaves 998 empty bins between
                    // them, so normalizedMax becomes 3000.
                    for (int i = dataRange.Max; i >= dataRange.Min && found <= percentileThreshold; i--)
                    {
                        if (histogram[i] == 0)
                        {
                            foundGap++;
                        }
                        else
                        {
                            if (foundGap > percentileGapThreshold)
                            {
                                normalizedMax = i;
                            }
                            foundGap = 0;
                            found++;
                        }
                    }
                }

                // A normalized range of 0 indicates no intensity contrast in the selected range.
                // In this case we need to use the full range.
                if (normalizedMax - normalizedMin <= 0)
                {
                    normalizedMin = dataRange.Min;
                    normalizedMax = dataRange.Max;
                }

                // use the normalized range only if the normalized range is less than 75% of the full range.
                if (normalizedMax - normalizedMin < 0.75f*dataRange.Length)
                {
                    // Continuing the examples, 1000 to 3000 spans 2000 of a 4000 Length, below the
                    // 3000 limit, so that range is used; a normalized span of 3500 keeps the full
                    // data range.
                    dataRange = new IntegerRange(normalizedMin, normalizedMax);
                }
            }

            // Stored values are converted with the caller's rescale slope and intercept; the swap
            // below restores the order whenever the conversion makes the maximum smaller than the
            // minimum.
            double volumeUnitsMin = DataHelpers.StoredValueToVolumeUnits(dataRange.Min, rescaleSlopeAndIntercept);
            double volumeUnitsMax = DataHelpers.StoredValueToVolumeUnits(dataRange.Max, rescaleSlopeAndIntercept);

            if (volumeUnitsMax < volumeUnitsMin)
            {
                double volumeUnitsTemp = volumeUnitsMin;
                volumeUnitsMin = volumeUnitsMax;
                volumeUnitsMax = volumeUnitsTemp;
            }

            // The window is the span and the level its midpoint: converted ends of -1024 and 2976
            // give width 4000 and level 976.
            double width = volumeUnitsMax - volumeUnitsMin;
            double level = volumeUnitsMin + width/2.0;
            return new WindowLevel(width, level);
        }

        public void SetDomain(Domain type, Valvaren.Hrs.Framework.Primitives.BitVolume domain)
        {
#pragma warning disable 618
            _dataManager.DisableVolumeAnalysisAndOverrideResult(type, OkConversion.ToOkBitVolume(domain));
#pragma warning restore 618
        }

        /// <summary>
        /// This and the next three configuration calls forward straight to the data manager with
        /// their arguments unchanged.
        /// </summary>
        public void InitializeVolumeAnalysis(IEnumerable<Domain> domains)
        {
            _dataManager.InitializeVolumeAnalysis(domains);
        }

        public void SetSegmentationThreadCount(int segmentationThreadCount)
        {
            _dataManager.SetSegmentationThreadCount(segmentationThreadCount);
        }

        public void SetBoneSegmentationAnatomicalRegion(AnatomicalRegion anatomicalRegion)
        {
            _dataManager.SetBoneSegmentationAnatomicalRegion(anatomicalRegion);
        }

        public void SetDimmingInterval(Range dimmingInterval)
        {
            _dataManager.SetDimmingInterval(dimmingInterval);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guards the one-time library initialization with the static flag; whichever of the
        /// constructor or a renderer factory runs first does the work.
        /// </summary>
        protected static void Initialize()
        {
            if (!_Initialized)
            {
                Ok.Rendering.Initializer.Initialize();
                _Initialized = true;
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply another factory for the secondary-capture callback
        /// channels; by default each VR or IP save creates a new factory.
        /// </summary>
        protected virtual IServiceClientFactory GetServiceClientFactory()
        {
            return new ServiceClientFactory();
        }

        protected virtual UInt32[] VolumeHistogram()
        {
            return _dataManager.Histogram;
        }

        protected static IMemoryManager CreateMemoryManager()
        {
            return new MemoryManager();
        }

        /// <summary>
        /// Also called once per MPR series work item; the interpolation mode is fixed to TriLinear
        /// here.
        /// </summary>
        protected static IMprRenderer CreateMprRenderer()
        {
            Initialize();
            return new Ok.Rendering.MprRenderer(Ok.Rendering.InterpolationMode.TriLinear);
        }

        protected static IVrRenderer CreateVRRenderer()
        {
            Initialize();
            return new Ok.Rendering.VrFusionRenderer();
        }

        protected static IVrRaycaster CreateVRRaycaster()
        {
            Initialize();
            return new Ok.Rendering.VrFusionRaycaster();
        }

        protected static IpVrRenderer CreateIpVRRenderer()
        {
            Initialize();
            return new Ok.Rendering.IpVrRenderer();
        }

        protected static IIpVrRaycaster CreateIPVRRaycaster()
        {
            Initialize();
            return new Ok.Rendering.IpVrRaycaster();
        }

        /// <summary>
        /// OperationContext.Current is only set on a thread running a WCF operation; the session ID
        /// keys the entry, and a session already present keeps its first channel.
        /// </summary>
        protected virtual void AddCallbackFromCurrentSession()
        {
            OperationContext context = OperationContext.Current;
            string sessionId = context.SessionId;

            lock (_callbackDictionary)
            {
                if (!_callbackDictionary.ContainsKey(sessionId))
                {
                    _callbackDictionary.Add(sessionId, context.GetCallbackChannel<IVolumeEvents>());
                }
            }
        }

        protected virtual ICollection<IVolumeEvents> GetCallbacks()
        {
            ICollection<IVolumeEvents> callbacks;
            lock (_callbackDictionary)
            {
                // Builds a new list under the lock so callers can iterate the open callbacks after
                // the lock is released.
                callbacks = new List<IVolumeEvents>(_callbackDictionary.Count);
                List<string> closedChannels = new List<string>();
                foreach (KeyValuePair<string, IVolumeEvents> keyValuePair in _callbackDictionary)
                {
                    IVolumeEvents callback = keyValuePair.Value;
                    // Each callback proxy is cast to IChannel to read its state; any channel not
                    // Opened is left out of the result and removed from the dictionary, so dead
                    // sessions do not pile up.
                    IChannel channel = (IChannel)callback;
                    if (channel.State == CommunicationState.Opened)
                    {
                        callbacks.Add(callback);
                    }
                    else
                    {
                        closedChannels.Add(keyValuePair.Key);
                    }
                }
                // Removal waits for a second loop because a Dictionary cannot be changed while it
                // is being enumerated.
                foreach (string closedChannelKey in closedChannels)
                {
                    _callbackDictionary.Remove(closedChannelKey);
                }
            }

            return callbacks;
        }

        // "destinationBuffer" member will have scope beyond this function so no "using()" will be appropriate.
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private static IBuffer<T> GetDestinationBuffer<T>(int width, int height, int sizeofT) where T : struct
        {
            // The size is in bytes: width times height times the per-pixel byte count the caller
            // passes, 2 for 16-bit gray and 4 for ARGB32.
            IBuffer<T> destinationBuffer = new MemoryBuffer<T>(width*height*sizeofT);

            return destinationBuffer;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Background series saves are stopped first; the pool is disposed before its
                    // aborter because queued work items read _saveMprSeriesAborter.
                    _saveMprSeriesAborter.Abort();
                    _saveMprSeriesThreadPool.Dispose();
                    _saveMprSeriesThreadPool = null;
                    _saveMprSeriesAborter.Dispose();
                    _saveMprSeriesAborter = null;

                    // Aborting before taking each lock gives a render inside that lock the chance
                    // to stop early, and holding the lock ensures no renderer is disposed while
                    // another thread is rendering with it.
                    _rendererAborter.Abort();
                    lock (_mprRendererLock)
                    {
                        _mprRenderer.Dispose();
                        _mprRenderer = null;
                    }
                    lock (_vrRendererLock)
                    {
                        _vrRenderer.Dispose();
                        _vrRenderer = null;
                    }
                    lock (_ipVrRendererLock)
                    {
                        _ipVrRenderer.Dispose();
                        _ipVrRenderer = null;
                    }
                    lock (_vrRaycasterLock)
                    {
                        _vrRaycaster.Dispose();
                        _vrRaycaster = null;
                    }
                    lock (_ipVrRaycasterLock)
                    {
                        _ipVrRaycaster.Dispose();
                        _ipVrRaycaster = null;
                    }

                    _rendererAborter.Dispose();
                    _rendererAborter = null;

                    // ComputedStateCache is reached through its static Instance, so clearing it
                    // drops cached computed values for every instance in the process, not only
                    // this one.
                    ComputedStateCache.Instance.Clear();

                    // The data manager goes after the renderers, which read its image stack; the
                    // memory manager goes last because the analyzer and resources status manager
                    // were built on it.
                    _dataManager.Dispose();
                    _dataManager = null;

                    MemoryManager.Dispose();
                    MemoryManager = null;
                }
            }

            // Set on both paths, so a finalizer run also marks the instance disposed and a second
            // Dispose call does nothing.
            _disposed = true;
        }

        /// <summary>
        /// Called at the top of most public operations; the ObjectDisposedException is logged and
        /// wrapped like any other error, so it reaches WCF clients as a VolumeServiceFault.
        /// </summary>
        protected void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw LogAndCreateFaultException(new ObjectDisposedException(
                    "The volume service has been disposed. Service operations cannot be requested after the " +
                    "service has been disposed."));
            }
        }

        /// <summary>
        /// Exposes the data manager to subclasses through IVolumeLoading; after Dispose it returns
        /// null.
        /// </summary>
        protected IVolumeLoading VolumeLoading
        {
            get { return _dataManager; }
        }

        /// <summary>
        /// Both setters are private: only the constructor assigns these, and Dispose clears
        /// MemoryManager.
        /// </summary>
        protected IMemoryManager MemoryManager
        {
            get { return _memoryManager; }
            private set { _memoryManager = value; }
        }

        protected IResourcesStatusManager ResourcesStatusManager
        {
            get { return _resourcesStatusManager; }
            private set { _resourcesStatusManager = value; }
        }

        /// <summary>
        /// Logs at warning level with the service ID and returns the fault for the caller to throw;
        /// it never throws itself.
        /// </summary>
        private FaultException<VolumeServiceFault> LogAndCreateFaultException<T>(T exception) where T : Exception
        {
            _Log.Warn(string.Format(CultureInfo.InvariantCulture,
                "Volume service fault ({0}):", _id), exception);
            return CreateFaultException(exception);
        }

        /// <summary>
        /// The fault's own message is reused as the FaultException reason text.
        /// </summary>
        private static FaultException<VolumeServiceFault> CreateFaultException(Exception exception)
        {
            VolumeServiceFault fault = new VolumeServiceFault(exception);
            return new FaultException<VolumeServiceFault>(fault, fault.Message);
        }

        private static void RenderVolumeForMpr(IMprRenderer mprRenderer, object mprRendererLock, IAborter mprAborter,
            VolumeDataManager dataManager, IBuffer<UInt16> destinationBuffer, int width, int height,
            Matrix44 volumeToViewTransform, ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels)
        {
            if (width < 0)
            {
                throw new ArgumentOutOfRangeException("width", "cannot be less than zero");
            }
            if (height < 0)
            {
                throw new ArgumentOutOfRangeException("height", "cannot be less than zero");
            }
            // The buffer must hold exactly 2 bytes per pixel: 640 by 480 needs 614400 bytes, and
            // any other size is refused before rendering.
            if (destinationBuffer.SizeInBytes != width * height * 2)
            {
                throw new ArgumentException("the buffer length mismatches the width/height", "destinationBuffer");
            }
            // An abort already set refuses the call before the read lock or the renderer lock is
            // taken.
            if (mprAborter != null && mprAborter.HasAborted())
            {
                throw new RendererAbortedException("Mpr rendering has been aborted");
            }

            // The renderer writes into the caller's buffer through the pointer passed to SetBuffer
            // below, so the raster image here only describes that memory.
            using (MemoryRasterImage rasterImage = new MemoryRasterImage())
            {
                // The image stack read lock covers the whole render; ServerVolumeToView enters the
                // same read lock again, so this code relies on the lock allowing a thread to
                // re-enter a read lock it already holds.
                dataManager.ImageStackLock.EnterReadLock();
                try
                {
                    Matrix44 serverVolumeToView = ServerVolumeToView(dataManager, volumeToViewTransform);
                    // Row stride is 2 * width bytes: 16-bit unsigned gray with no row padding, as
                    // the buffer size check assumes.
                    rasterImage.SetBuffer(new GrayscalePixelFormat(2, false), 2 * width, new Size(width, height), destinationBuffer.Pointer);
                    StatusCode status;
                    // With one image or none there is nothing to reslice, so the image is filled
                    // with UInt16.MaxValue and reported as NoOperation, which counts as success.
                    // The same value is passed to the renderer and is the one
                    // RemapPaddingValueInImage later turns into padding.
                    if (dataManager.ImageStack.NumberOfImages > 1)
                    {
                        lock (mprRendererLock)
                        {
                            status = mprRenderer.Render(dataManager.ImageStack, UInt16.MaxValue,
                                OkConversion.ToOkMatrix(serverVolumeToView), OkConversion.ToOkProjectionMode(slabRenderingMode),
                                sliceCount, sliceSpacingVoxels, rasterImage, mprAborter);
                        }
                    }
                    else
                    {
                        rasterImage.Clear(UInt16.MaxValue);
                        status = StatusCode.NoOperation;
                    }

                    // Checked again after rendering: the aborter or an Aborted status becomes
                    // RendererAbortedException, and any status other than Success or NoOperation
                    // is a RendererFailedException.
                    if ((mprAborter != null && mprAborter.HasAborted()) || status == StatusCode.Aborted)
                    {
                        throw new RendererAbortedException("Mpr rendering has been aborted");
                    }
                    if (status != StatusCode.NoOperation && status != StatusCode.Success)
                    {
                        throw new RendererFailedException("Mpr rendering has failed unexpectedly with " + status);
                    }
                }
                finally
                {
                    dataManager.ImageStackLock.ExitReadLock();
                }
            }
        }

        private static void RenderVolumeForVR(IVrRenderer renderer, object rendererLock, IAborter aborter,
            VolumeDataManager dataManager, IVolumeAnalysisResults analysisResults, IBuffer<uint> destinationBuffer,
            int width, int height, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
            IntensityTransform intensityTransform, Range imageDataValueRange,
            Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
            DownsizeLevel downsizeLevel, int superSampling, bool doInvertedBodySegmentation, bool doBoneSegmentation,
            bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> userSculptActions)
        {
            if (width < 0)
            {
                throw new ArgumentOutOfRangeException("width", "cannot be less than zero");
            }
            if (height < 0)
            {
                throw new ArgumentOutOfRangeException("height", "cannot be less than zero");
            }
            // boneDomainOpacity is a fraction from 0.0 to 1.0 inclusive; CreateColorOpacityData
            // puts it into either the main curve or the bone dimmer.
            if (boneDomainOpacity < 0.0 || boneDomainOpacity > 1.0)
            {
                throw new ArgumentOutOfRangeException("boneDomainOpacity", "Argument must be between 0.0 and 1.0, inclusive.");
            }
            // Four bytes per pixel: a 256 by 256 image needs 262144 bytes, and any other size is
            // refused.
            if (destinationBuffer.SizeInBytes != width * height * 4)
            {
                throw new ArgumentException("the buffer length mismatches the width/height", "destinationBuffer");
            }
            if (aborter != null && aborter.HasAborted())
            {
                throw new RendererAbortedException("VR rendering has been aborted");
            }

            _Log.InfoFormat("VR about to render, level: {0}, super sampling: {1}", downsizeLevel, superSampling);
            // Declared outside the using so the status checks can run after the raster image is
            // disposed and the read lock released.
            StatusCode status = StatusCode.Error;
            using (MemoryRasterImage rasterImage = new MemoryRasterImage())
            {
                dataManager.ImageStackLock.EnterReadLock();
                try
                {
                    rasterImage.SetBuffer(new RGBPixelFormat(RGBPackingFormat.ARGB32), 4 * width, new Size(width, height), destinationBuffer.Pointer);
                    // Renders blank, all bytes zero and so transparent black in ARGB32, when the
                    // stack is missing, has fewer than two images, or has no one-eighth downsized
                    // stack; NoOperation then counts as success.
                    if (dataManager.ImageStack == null || dataManager.ImageStack.NumberOfImages < 2 ||
                        dataManager.DownsizedImageStack(DownsizeLevel.OneEighthVolume) == null)
                    {
                        rasterImage.Clear(0u);
                        status = StatusCode.NoOperation;
                        _Log.Info("VR rendered blank image");
                    }
                    else
                    {
                        TransferFunction[] transferFunctions;
                        IColorOpacityCurve[] colorOpacityCurves;
                        double[] dimmerValues;
                        bool[] objectVisibilities;
                        // Builds two object slots, main and bone, with matching transfer
                        // functions, curves, dimmers and visibilities; CreateColorOpacityData
                        // explains how they differ with and without a bone object.
                        CreateColorOpacityData(intensityTransform, imageDataValueRange, boneDomainOpacity,
                            dataManager.DimmingInterval, downsizeLevel, out transferFunctions, out colorOpacityCurves,
                            out dimmerValues, out objectVisibilities);

                        // One shading flag per object slot, set by the projection mode; any other
                        // mode throws NotImplementedException before anything is rendered.
                        bool[] objectShading = new bool[2];
                        float ambientLightIntensity;
                        float diffuseLightIntensity;
                        switch (intensityTransform.ProjectionMode)
                        {
                            case VRProjectionMode.Shaded:
                                ambientLightIntensity = 0.13f;
                                diffuseLightIntensity = 1.0f;
                                objectShading[0] = true;
                                objectShading[1] = true;
                                break;
                            case VRProjectionMode.Unshaded:
                                ambientLightIntensity = 1.0f;
                                diffuseLightIntensity = 0.0f;
                                objectShading[0] = false;
                                objectShading[1] = false;
                                break;
                            default:
                                throw new NotImplementedException("VR Project Mode Not Implemented: " + intensityTransform.ProjectionMode);
                        }

                        // The stack actually rendered is the one for the requested downsize level,
                        // while the full stack still supplies the bounds for user sculpting and
                        // the scale below.
                        OkRendering.ImageStack imageStack = dataManager.DownsizedImageStack(downsizeLevel);
                        _Log.InfoFormat("VR about to render, image stack size: {0}", imageStack.NumberOfImages);
                        lock (rendererLock)
                        {
                            // Client transforms are restated for the server volume: the view
                            // transform is combined with the inverse of
                            // ClientVolumeToServerVolumeTransform, and the patient transform with
                            // that transform itself.
                            Matrix44 serverVolumeToView = ServerVolumeToView(dataManager, volumeToViewTransform);
                            Matrix44 patientToServerVolume = patientToVolumeTransform.Multiply(dataManager.ClientVolumeToServerVolumeTransform);
                            // For a downsized stack the view transform and the clip bounds are
                            // both rescaled so the smaller stack fills the same view;
                            // FullToDownsizedScale gives the factor.
                            if (downsizeLevel != DownsizeLevel.FullVolume)
                            {
                                serverVolumeToView = ServerVolumeToViewToDownsizedServerVolumeToView(dataManager.ImageStack, serverVolumeToView, imageStack);
                                clippedVolumeBoundsInVolumeSpace = ClippedVolumeBoundsToDownsizedClippedVolumeBounds(dataManager.ImageStack, clippedVolumeBoundsInVolumeSpace, imageStack);
                            }

                            // The visible bit volume is computed from the volume bounds, transfer
                            // functions, value range, data cookie, downsize level and stack; the
                            // cookie is one of its inputs, so new volume data gives different
                            // inputs.
                            OkRendering.BitVolume visibleBitVolume = new ComputedVisibleBitVolume(volumeBoundsInVolumeSpace,
                                transferFunctions, imageDataValueRange, dataManager.State.VolumeDataCookie.Value,
                                downsizeLevel, imageStack).Value;
                            // User sculpt actions are mapped against the full-size stack bounds;
                            // the bone and sculpt domains built from them are then downsized to
                            // match imageStack.
                            OkRendering.BitVolume userActionSculptDomain = CreateUserActionSculptDomain(userSculptActions,
                                dataManager.ImageStack.Bounds, patientToVolumeTransform);
                            // Slot 0 holds the visible volume and slot 1 the bone domain, in the
                            // same order as the curves, dimmers and visibilities from
                            // CreateColorOpacityData.
                            OkRendering.BitVolume boneDomain = DownsizeBitVolume(CreateBoneDomain(analysisResults, userActionSculptDomain), imageStack.Bounds);
                            OkRendering.BitVolume[] objectDomains = new OkRendering.BitVolume[] { visibleBitVolume, boneDomain };
                            // Analysis for the enabled domains is requested before results are
                            // read; CreateSculptDomain simply leaves out any domain that has no
                            // result.
                            RequestSculptDomains(dataManager, doInvertedBodySegmentation, doBoneSegmentation);
                            OkRendering.BitVolume sculptDomain = DownsizeBitVolume(CreateSculptDomain(analysisResults,
                                showBodyDomainOnly, doBoneSegmentation, userActionSculptDomain), imageStack.Bounds);

                            // The light direction is the view-space vector (0, 0, -1) passed
                            // through Transform33 of the inverted server view transform; the call
                            // also gets the lighting values chosen above, the three fixed zeros,
                            // the clip bounds, shading flags, dimmers, sample count and aborter.
                            status = renderer.Render(OkConversion.ToOkMatrix(serverVolumeToView), OkConversion.ToOkMatrix(patientToServerVolume),
                                colorOpacityCurves, objectDomains, sculptDomain, visibleBitVolume, objectVisibilities,
                                OkConversion.ToOkVector3(serverVolumeToView.Invert().Transform33(new Vector3(0.0, 0.0, -1.0))),
                                ambientLightIntensity, diffuseLightIntensity,
                                SpecularLightIntensity(intensityTransform.Glossiness, intensityTransform.ProjectionMode),
                                0, 0, 0, OkConversion.ToOkBounds3(clippedVolumeBoundsInVolumeSpace), objectShading, dimmerValues,
                                superSampling, imageStack, rasterImage, aborter);
                            _Log.Info("VR rendered OK");
                        }
                    }
                }
                finally
                {
                    dataManager.ImageStackLock.ExitReadLock();
                }
            }

            // Checked after the lock and raster image are released: the aborter takes precedence
            // over the status, and only Success and NoOperation pass.
            if ((aborter != null && aborter.HasAborted()) || status == StatusCode.Aborted)
            {
                throw new RendererAbortedException("VR rendering has been aborted");
            }
            if (status != StatusCode.NoOperation && status != StatusCode.Success)
            {
                throw new RendererFailedException("VR rendering has failed unexpectedly with " + status);
            }
        }

        private static bool TryGetVolumeTargetCoordinateForVR(IVrRaycaster raycaster, object raycasterLock,
            VolumeDataManager dataManager, IVolumeAnalysisResults analysisResults, int width, int height,
            Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView,
            IntensityTransform intensityTransform, Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace,
            Bounds3 clippedVolumeBoundsInVolumeSpace, bool doInvertedBodySegmentation, bool doBoneSegmentation,
            bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> userSculptActions,
            out Vector3 pointHitInVolumeSpace)
        {
            if (width < 0)
            {
                throw new ArgumentOutOfRangeException("width", "cannot be less than zero");
            }
            if (height < 0)
            {
                throw new ArgumentOutOfRangeException("height", "cannot be less than zero");
            }

            _Log.Info("VR about to raycast");
            bool hit = false;
            using (MemoryRasterImage rasterImage = new MemoryRasterImage())
            {
                dataManager.ImageStackLock.EnterReadLock();
                try
                {
                    // No caller buffer is needed: the raster image is only sized to width by
                    // height in ARGB32 for the raycaster, and its pixels are never returned.
                    rasterImage.Resize(new RGBPixelFormat(RGBPackingFormat.ARGB32), new Size(width, height));
                    // Fewer than two images means no hit and a zero point; unlike rendering, this
                    // path does not check the downsized stacks.
                    if (dataManager.ImageStack == null || dataManager.ImageStack.NumberOfImages < 2)
                    {
                        hit = false;
                        pointHitInVolumeSpace = default(Vector3);
                        _Log.Info("VR could not raycast.");
                    }
                    else
                    {
                        TransferFunction[] transferFunctions;
                        IColorOpacityCurve[] colorOpacityCurves;
                        double[] dimmerValues;
                        bool[] objectVisibilities;
                        CreateColorOpacityData(intensityTransform, imageDataValueRange, boneDomainOpacity,
                            dataManager.DimmingInterval, DownsizeLevel.FullVolume, out transferFunctions,
                            out colorOpacityCurves, out dimmerValues, out objectVisibilities);

                        // The cast always uses the full-size stack, so neither the transform nor
                        // the clip bounds are rescaled, and the hit comes back in full-volume
                        // coordinates.
                        OkRendering.ImageStack imageStack = dataManager.DownsizedImageStack(DownsizeLevel.FullVolume);
                        _Log.InfoFormat("VR about to raycast, image stack size: {0}", imageStack.NumberOfImages);
                        lock (raycasterLock)
                        {
                            OkRendering.BitVolume visibleBitVolume = new ComputedVisibleBitVolume(volumeBoundsInVolumeSpace,
                                transferFunctions, imageDataValueRange, dataManager.State.VolumeDataCookie.Value,
                                DownsizeLevel.FullVolume, imageStack).Value;
                            OkRendering.BitVolume boneDomain = null;
                            OkRendering.BitVolume userActionSculptDomain = CreateUserActionSculptDomain(userSculptActions,
                                dataManager.ImageStack.Bounds, patientToVolumeTransform);
                            // The bone domain is built only when bone is visible; with opacity 0
                            // slot 1 of objectDomains stays null.
                            if (boneDomainOpacity > 0.0)
                            {
                                boneDomain = CreateBoneDomain(analysisResults, userActionSculptDomain);
                            }
                            OkRendering.BitVolume[] objectDomains = new OkRendering.BitVolume[] { visibleBitVolume, boneDomain };
                            RequestSculptDomains(dataManager, doInvertedBodySegmentation, doBoneSegmentation);
                            OkRendering.BitVolume sculptDomain = CreateSculptDomain(analysisResults, showBodyDomainOnly,
                                doBoneSegmentation, userActionSculptDomain);

                            Ok.Primitives.Vector3 okPointHit;
                            hit = raycaster.TryGetTargetCoordinate(rasterImage, OkConversion.ToOkMatrix(volumeToViewTransform),
                                colorOpacityCurves, objectDomains, sculptDomain, visibleBitVolume, objectVisibilities,
                                OkConversion.ToOkBounds3(clippedVolumeBoundsInVolumeSpace), imageStack,
                                OkConversion.ToOkVector3(pointOfInterestInView), out okPointHit);
                            if (hit)
                            {
                                pointHitInVolumeSpace = OkConversion.FromOkVector3(okPointHit);
                                _Log.Info("VR raycasted OK");
                            }
                            else
                            {
                                pointHitInVolumeSpace = default(Vector3);
                            }

                            // Keeps the curves and domains reachable until the raycaster call has
                            // returned, so the garbage collector cannot reclaim them during the
                            // cast.
                            KeepAlive(colorOpacityCurves, objectDomains, sculptDomain, visibleBitVolume);
                        }
                    }
                }
                finally
                {
                    dataManager.ImageStackLock.ExitReadLock();
                }
            }

            return hit;
        }

        private static void RenderVolumeForIP(IIpVrRenderer renderer, object rendererLock, IAborter aborter,
            VolumeDataManager dataManager, IVolumeAnalysisResults analysisResults, IBuffer<UInt16> destinationBuffer,
            IntegerSize2 sizeInPixels, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
            OkRendering.ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel,
            bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly,
            double boneDomainOpacity, ImmutableCollection<UserSculptAction> userSculptActions)
        {
            _Log.Info("IP about to render");
            if (sizeInPixels.Area() < 0)
            {
                throw new ArgumentOutOfRangeException("sizeInPixels", "cannot be less than zero");
            }
            if (boneDomainOpacity < 0.0 || boneDomainOpacity > 1.0)
            {
                throw new ArgumentOutOfRangeException("boneDomainOpacity", "Argument must be between 0.0 and 1.0, inclusive.");
            }
            // Width and height arrive as one IntegerSize2; its Area drives both checks and the
            // 2-bytes-per-pixel size, so 300 by 200 needs 120000 bytes.
            if (destinationBuffer.SizeInBytes != sizeInPixels.Area() * 2)
            {
                throw new ArgumentException("the buffer length mismatches the width/height", "destinationBuffer");
            }
            if (aborter != null && aborter.HasAborted())
            {
                throw new RendererAbortedException("IP rendering has been aborted");
            }

            StatusCode status = StatusCode.Error;
            using (MemoryRasterImage rasterImage = new MemoryRasterImage())
            {
                dataManager.ImageStackLock.EnterReadLock();
                try
                {
                    rasterImage.SetBuffer(new GrayscalePixelFormat(2, false), 2 * sizeInPixels.Width,
                        new Size(sizeInPixels.Width, sizeInPixels.Height), destinationBuffer.Pointer);
                    // IP needs both the one-eighth and the one-sixty-fourth downsized stacks
                    // before it renders; until then the image is cleared to 0 and NoOperation is
                    // reported.
                    if (dataManager.ImageStack == null || dataManager.ImageStack.NumberOfImages < 2 ||
                        dataManager.DownsizedImageStack(DownsizeLevel.OneEighthVolume) == null ||
                        dataManager.DownsizedImageStack(DownsizeLevel.OneSixtyFourthVolume) == null)
                    {
                        rasterImage.Clear(0u);
                        status = StatusCode.NoOperation;
                        _Log.Info("IP rendered blank image");
                    }
                    else
                    {
                        OkRendering.ImageStack imageStack = dataManager.DownsizedImageStack(downsizeLevel);
                        _Log.InfoFormat("IP about to render, image stack size: {0}", imageStack.NumberOfImages);
                        lock (rendererLock)
                        {
                            Matrix44 serverVolumeToView = ServerVolumeToView(dataManager, volumeToViewTransform);
                            if (downsizeLevel != DownsizeLevel.FullVolume)
                            {
                                serverVolumeToView = ServerVolumeToViewToDownsizedServerVolumeToView(dataManager.ImageStack, serverVolumeToView, imageStack);
                                clippedVolumeBoundsInVolumeSpace = ClippedVolumeBoundsToDownsizedClippedVolumeBounds(dataManager.ImageStack, clippedVolumeBoundsInVolumeSpace, imageStack);
                            }

                            OkRendering.BitVolume userActionSculptDomain = CreateUserActionSculptDomain(userSculptActions,
                                dataManager.ImageStack.Bounds, patientToVolumeTransform);
                            RequestSculptDomains(dataManager, doInvertedBodySegmentation, doBoneSegmentation);
                            // Here bone is sculpted away when boneDomainOpacity is below
                            // Helpers.DoubleEpsilon, while doBoneSegmentation only decides whether
                            // bone analysis is requested.
                            OkRendering.BitVolume sculptDomain = DownsizeBitVolume(CreateSculptDomain(analysisResults,
                                showBodyDomainOnly, boneDomainOpacity < Helpers.DoubleEpsilon, userActionSculptDomain), imageStack.Bounds);
                            Ok.Primitives.Vector3 dimensions = imageStack.Bounds.Dimensions;
                            // An all-true bit volume with the rendered stack's dimensions,
                            // truncated to int, passed to the renderer beside the sculpt domain.
                            OkRendering.BitVolume fullDomain = new OkRendering.BitVolume((int)dimensions.X, (int)dimensions.Y, (int)dimensions.Z, true);

                            // The renderer gets UInt16.MaxValue along with the projection mode,
                            // domains and clip bounds, and writes into destinationBuffer through
                            // the raster image.
                            status = renderer.Render(OkConversion.ToOkMatrix(serverVolumeToView), projectionMode, sculptDomain,
                                fullDomain, OkConversion.ToOkBounds3(clippedVolumeBoundsInVolumeSpace), UInt16.MaxValue,
                                imageStack, rasterImage, aborter);
                            _Log.Info("IP rendered OK");
                        }
                    }
                }
                finally
                {
                    dataManager.ImageStackLock.ExitReadLock();
                }
            }

            if ((aborter != null && aborter.HasAborted()) || status == StatusCode.Aborted)
            {
                throw new RendererAbortedException("IP rendering has been aborted");
            }
            if (status != StatusCode.NoOperation && status != StatusCode.Success)
            {
                throw new RendererFailedException("IP rendering has failed unexpectedly with " + status);
            }
        }

        private static bool TryGetVolumeTargetCoordinateForIP(IIpVrRaycaster raycaster, object raycasterLock,
            VolumeDataManager dataManager, IVolumeAnalysisResults analysisResults, int width, int height,
            Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, Vector3 pointOfInterestInView,
            OkRendering.ProjectionMode projectionMode, Bounds3 clippedVolumeBoundsInVolumeSpace,
            bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly,
            double boneDomainOpacity, ImmutableCollection<UserSculptAction> userSculptActions,
            out Vector3 pointHitInVolumeSpace)
        {
            if (width < 0)
            {
                throw new ArgumentOutOfRangeException("width", "cannot be less than zero");
            }
            if (height < 0)
            {
                throw new ArgumentOutOfRangeException("height", "cannot be less than zero");
            }
            if (boneDomainOpacity < 0.0 || boneDomainOpacity > 1.0)
            {
                throw new ArgumentOutOfRangeException("boneDomainOpacity", "Argument must be between 0.0 and 1.0, inclusive.");
            }

            _Log.Info("IP about to raycast");
            bool hit = false;
            using (MemoryRasterImage rasterImage = new MemoryRasterImage())
            {
                dataManager.ImageStackLock.EnterReadLock();
                try
                {
                    // A 16-bit gray raster of the requested size serves only as scratch space for
                    // the raycaster; unlike the VR cast, the bone opacity range is validated
                    // first.
                    rasterImage.Resize(new GrayscalePixelFormat(2, false), new Size(width, height));
                    if (dataManager.ImageStack == null || dataManager.ImageStack.NumberOfImages < 2)
                    {
                        hit = false;
                        pointHitInVolumeSpace = default(Vector3);
                        _Log.Info("IP could not raycast.");
                    }
                    else
                    {
                        OkRendering.ImageStack imageStack = dataManager.DownsizedImageStack(DownsizeLevel.FullVolume);
                        _Log.InfoFormat("IP about to raycast, image stack size: {0}", imageStack.NumberOfImages);
                        lock (raycasterLock)
                        {
                            OkRendering.BitVolume userActionSculptDomain = CreateUserActionSculptDomain(userSculptActions,
                                dataManager.ImageStack.Bounds, patientToVolumeTransform);
                            RequestSculptDomains(dataManager, doInvertedBodySegmentation, doBoneSegmentation);
                            OkRendering.BitVolume sculptDomain = CreateSculptDomain(analysisResults, showBodyDomainOnly,
                                boneDomainOpacity < Helpers.DoubleEpsilon, userActionSculptDomain);
                            Ok.Primitives.Vector3 dimensions = imageStack.Bounds.Dimensions;
                            OkRendering.BitVolume fullDomain = new OkRendering.BitVolume((int)dimensions.X, (int)dimensions.Y, (int)dimensions.Z, true);

                            Ok.Primitives.Vector3 okPointHit;
                            hit = raycaster.TryGetTargetCoordinate(rasterImage, OkConversion.ToOkMatrix(volumeToViewTransform),
                                projectionMode, sculptDomain, fullDomain, OkConversion.ToOkBounds3(clippedVolumeBoundsInVolumeSpace),
                                UInt16.MaxValue, imageStack, OkConversion.ToOkVector3(pointOfInterestInView), out okPointHit);
                            if (hit)
                            {
                                pointHitInVolumeSpace = OkConversion.FromOkVector3(okPointHit);
                                _Log.Info("IP raycasted OK");
                            }
                            else
                            {
                                pointHitInVolumeSpace = default(Vector3);
                            }
                        }
                    }
                }
                finally
                {
                    dataManager.ImageStackLock.ExitReadLock();
                }
            }

            return hit;
        }

        /// <summary>
        /// Only Shaded VR gets specular light: each glossiness level maps to a fixed intensity and
        /// an unlisted level throws ArgumentException, while Unshaded returns 0 without reading
        /// glossiness.
        /// </summary>
        private static float SpecularLightIntensity(GlossinessType glossiness, VRProjectionMode projectionMode)
        {
            if (projectionMode != VRProjectionMode.Shaded)
            {
                return 0.0f;
            }

            float intensity;
            switch (glossiness)
            {
                case GlossinessType.None:
                    intensity = 0.0f;
                    break;
                case GlossinessType.Low:
                    intensity = 0.35f;
                    break;
                case GlossinessType.Medium:
                    intensity = 0.5f;
                    break;
                case GlossinessType.High:
                    intensity = 0.9f;
                    break;
                case GlossinessType.Highest:
                    intensity = 10.0f;
                    break;
                default:
                    throw new ArgumentException("Unexpected glossiness type passed in");
            }
            return intensity;
        }

        /// <summary>
        /// Takes the read lock itself because it reads ClientVolumeToServerVolumeTransform, though
        /// every caller already holds it; the result is the client volume-to-view transform
        /// combined with the inverse client-to-server transform.
        /// </summary>
        private static Matrix44 ServerVolumeToView(VolumeDataManager dataManager, Matrix44 volumeToViewTransform)
        {
            dataManager.ImageStackLock.EnterReadLock();
            Matrix44 serverVolumeToView;
            try
            {
                serverVolumeToView = volumeToViewTransform.Multiply(dataManager.ClientVolumeToServerVolumeTransform.Invert());
            }
            finally
            {
                dataManager.ImageStackLock.ExitReadLock();
            }
            return serverVolumeToView;
        }

        /// <summary>
        /// Per-axis ratio of full-size to downsized extent, counting both end voxels through the
        /// +1: 0 to 511 in X over 0 to 255 gives 512 / 256 = 2, and 0 to 99 in Z over 0 to 24 gives
        /// 100 / 25 = 4.
        /// </summary>
        private static Vector3 FullToDownsizedScale(OkRendering.ImageStack fullSizeImageStack, OkRendering.ImageStack downsizedImageStack)
        {
            Ok.Primitives.Vector3 fullMax = fullSizeImageStack.MaximumPoint;
            Ok.Primitives.Vector3 fullMin = fullSizeImageStack.MinimumPoint;
            Ok.Primitives.Vector3 downsizedMax = downsizedImageStack.MaximumPoint;
            Ok.Primitives.Vector3 downsizedMin = downsizedImageStack.MinimumPoint;
            return new Vector3(
                (fullMax.X + 1.0 - fullMin.X) / (downsizedMax.X + 1.0 - downsizedMin.X),
                (fullMax.Y + 1.0 - fullMin.Y) / (downsizedMax.Y + 1.0 - downsizedMin.Y),
                (fullMax.Z + 1.0 - fullMin.Z) / (downsizedMax.Z + 1.0 - downsizedMin.Z));
        }

        /// <summary>
        /// Folds the per-axis scale into the full-size transform so coordinates of the downsized
        /// stack land on the same view positions as the full-size region they cover.
        /// </summary>
        private static Matrix44 ServerVolumeToViewToDownsizedServerVolumeToView(OkRendering.ImageStack fullSizeImageStack,
            Matrix44 fullSizeServerVolumeToViewTransform, OkRendering.ImageStack downsizedImageStack)
        {
            Vector3 scale = FullToDownsizedScale(fullSizeImageStack, downsizedImageStack);
            return fullSizeServerVolumeToViewTransform.Multiply(Matrix44.Scale(scale));
        }

        /// <summary>
        /// Scales clip bounds from full to downsized by inverting the scale matrix and mapping
        /// every corner: with scale 2 the corner (511, 100, 40) becomes (255.5, 50, 20), and the
        /// bounds are rebuilt from all mapped corners.
        /// </summary>
        private static Bounds3 ClippedVolumeBoundsToDownsizedClippedVolumeBounds(OkRendering.ImageStack fullSizeImageStack,
            Bounds3 clippedVolumeBounds, OkRendering.ImageStack downsizedImageStack)
        {
            Vector3 scale = FullToDownsizedScale(fullSizeImageStack, downsizedImageStack);
            Matrix44 fullToDownsized = Matrix44.Scale(scale).Invert();
            List<Vector3> downsizedCorners = clippedVolumeBounds.Corners().Select(corner => fullToDownsized.Transform(corner)).ToList();
            return new Bounds3(downsizedCorners);
        }

        /// <summary>
        /// Maps the enum to the sample count the renderer takes; an unlisted level throws
        /// NotSupportedException.
        /// </summary>
        private static int ConvertSuperSampling(SuperSamplingLevel level)
        {
            int samples;
            switch (level)
            {
                case SuperSamplingLevel.Off:
                    samples = 1;
                    break;
                case SuperSamplingLevel.Low:
                    samples = 2;
                    break;
                case SuperSamplingLevel.High:
                    samples = 4;
                    break;
                default:
                    throw new NotSupportedException("Unknown SuperSamplingLevel.");
            }
            return samples;
        }

        private static void CreateColorOpacityData(IntensityTransform intensityTransform, Range imageDataValueRange,
            double boneDomainOpacity, Range dimmingInterval, DownsizeLevel downsizeLevel,
            out TransferFunction[] transferFunctions, out IColorOpacityCurve[] colorOpacityCurves,
            out double[] dimmerValues, out bool[] objectVisibilities)
        {
            // dimmerValues[0] is 1.0 and both object slots are visible in either layout below.
            dimmerValues = new double[2];
            dimmerValues[0] = 1.0;
            objectVisibilities = new bool[] { true, true };

            TransferFunction boneTransferFunction;
            // A segmented object keyed "bone" in the intensity transform chooses between the two
            // layouts.
            bool hasBoneObject = intensityTransform.SegmentedObjects.TryGetValue("bone", out boneTransferFunction);
            colorOpacityCurves = new IColorOpacityCurve[2];
            // With a bone object the main curve is built at opacity 1.0 and boneDomainOpacity
            // moves to dimmer slot 1; without one, boneDomainOpacity goes into the main curve's
            // table.
            IColorOpacityCurve mainCurve = new ComputedColorOpacityTable(intensityTransform.MainObject, imageDataValueRange,
                downsizeLevel, hasBoneObject ? 1.0 : boneDomainOpacity, dimmingInterval).Value;
            colorOpacityCurves[0] = mainCurve;
            if (hasBoneObject)
            {
                transferFunctions = new TransferFunction[] { intensityTransform.MainObject, boneTransferFunction };
                IColorOpacityCurve boneCurve = new ComputedColorOpacityTable(boneTransferFunction, imageDataValueRange,
                    downsizeLevel, 1.0, dimmingInterval).Value;
                colorOpacityCurves[1] = boneCurve;
                dimmerValues[1] = boneDomainOpacity;
                return;
            }

            // Without a bone object both slots share the main transfer function and curve and both
            // dimmers are 1.0, so the bone domain in slot 1 is drawn like the main object.
            transferFunctions = new TransferFunction[] { intensityTransform.MainObject, intensityTransform.MainObject };
            colorOpacityCurves[1] = mainCurve;
            dimmerValues[1] = dimmerValues[0];
        }

        /// <summary>
        /// Null stays null, so an absent domain is still absent after downsizing to the given stack
        /// bounds.
        /// </summary>
        private static OkRendering.BitVolume DownsizeBitVolume(OkRendering.BitVolume bitVolume, Ok.Primitives.Bounds3 downsizedImageStackBounds)
        {
            if (bitVolume == null)
            {
                return null;
            }
            return new ComputedDownsizedDomain(bitVolume, downsizedImageStackBounds).Value;
        }

        private static OkRendering.BitVolume CreateBoneDomain(IVolumeAnalysisResults analysisResults, OkRendering.BitVolume userActionSculptDomain)
        {
            OkRendering.BitVolume boneDomain = null;
            OkRendering.BitVolume analyzedBone;
            // Without an analysed bone result, or with a null one, there is no bone domain and
            // null is returned.
            if (analysisResults.TryGetValue(Domain.Bone, out analyzedBone) && analyzedBone != null)
            {
                List<OkRendering.BitVolume> domains = new List<OkRendering.BitVolume>();
                domains.Add(analyzedBone);
                if (userActionSculptDomain != null)
                {
                    // With user sculpting, the bone domain is the intersection of the analysed
                    // bone with ComputedInvertedDomain of the sculpt domain, so sculpted voxels
                    // drop out of the bone object too.
                    OkRendering.BitVolume invertedSculptDomain = new ComputedInvertedDomain(userActionSculptDomain).Value;
                    if (invertedSculptDomain != null)
                    {
                        domains.Add(invertedSculptDomain);
                    }
                }
                if (domains.Any())
                {
                    boneDomain = new ComputedDomainIntersection(new ImmutableCollection<OkRendering.BitVolume>(domains)).Value;
                }
            }
            return boneDomain;
        }

        /// <summary>
        /// doNotBodySegmentation receives the callers' doInvertedBodySegmentation and requests
        /// Domain.NotBody; an empty list is still passed to the data manager.
        /// </summary>
        private static void RequestSculptDomains(VolumeDataManager dataManager, bool doNotBodySegmentation, bool doBoneSegmentation)
        {
            List<Domain> domains = new List<Domain>();
            if (doNotBodySegmentation)
            {
                domains.Add(Domain.NotBody);
            }
            if (doBoneSegmentation)
            {
                domains.Add(Domain.Bone);
            }
            dataManager.AttemptToStartVolumeAnalysis(domains);
        }

        /// <summary>
        /// Unions every requested analysis domain that has a non-null result with the user sculpt
        /// domain; with none of them it returns null, which means no sculpting.
        /// </summary>
        private static OkRendering.BitVolume CreateSculptDomain(IVolumeAnalysisResults analysisResults, bool sculptInvertedBody,
            bool sculptBone, OkRendering.BitVolume userActionSculptDomain)
        {
            List<Domain> domainTypes = new List<Domain>();
            if (sculptInvertedBody)
            {
                domainTypes.Add(Domain.NotBody);
            }
            if (sculptBone)
            {
                domainTypes.Add(Domain.Bone);
            }

            List<OkRendering.BitVolume> domains = new List<OkRendering.BitVolume>();
            foreach (Domain domainType in domainTypes)
            {
                OkRendering.BitVolume domain = null;
                analysisResults.TryGetValue(domainType, out domain);
                if (domain != null)
                {
                    domains.Add(domain);
                }
            }
            if (userActionSculptDomain != null)
            {
                domains.Add(userActionSculptDomain);
            }
            if (domains.Count == 0)
            {
                return null;
            }
            return new ComputedDomainUnion(new ImmutableCollection<OkRendering.BitVolume>(domains)).Value;
        }

        /// <summary>
        /// Built from the actions, the full-size stack bounds and the patient-to-volume transform;
        /// callers treat a null result as no user sculpting.
        /// </summary>
        private static OkRendering.BitVolume CreateUserActionSculptDomain(ImmutableCollection<UserSculptAction> userSculptActions,
            Ok.Primitives.Bounds3 fullImageStackBounds, Matrix44 patientToVolume)
        {
            return new ComputedUserSculptDomain(userSculptActions, fullImageStackBounds, patientToVolume).Value;
        }

        /// <summary>
        /// Calls GC.KeepAlive on each argument, keeping all of them reachable up to this call.
        /// </summary>
        private static void KeepAlive(params object[] objects)
        {
            Array.ForEach(objects, GC.KeepAlive);
        }

        private static class ImageHelpers
        {
            /// <summary>
            /// Reserves a padding value just below the data minimum and writes it over every
            /// UInt16.MaxValue pixel. When the minimum is 0, stored 0 is first rewritten as 1 so
            /// padding 0 is not also a data value. Minimum 100 gives padding 99; minimum 0 gives
            /// padding 0.
            /// </summary>
            public static int RemapPaddingValueInImage(MemoryBuffer<UInt16> imageBuffer, int minOfVolumeDataRange)
            {
                if (minOfVolumeDataRange == 0)
                {
                    ImageNormalizer.RemapUnsignedValue(imageBuffer.ByteArray, (UInt16)minOfVolumeDataRange, (UInt16)(minOfVolumeDataRange + 1));
                    ++minOfVolumeDataRange;
                }

                int paddingValue = minOfVolumeDataRange - 1;
                ImageNormalizer.RemapUnsignedValue(imageBuffer.ByteArray, UInt16.MaxValue, (UInt16)paddingValue);
                // Keeps the buffer reachable until the remaps over its byte array have finished.
                GC.KeepAlive(imageBuffer);

                return paddingValue;
            }

            /// <summary>
            /// Converts the whole buffer to signed 16-bit and moves the padding value by 32768 to
            /// match, so padding 99 becomes -32669.
            /// </summary>
            public static int ConvertUnsigned16BitToSigned16Bit(MemoryBuffer<UInt16> imageBuffer, int paddingValue)
            {
                int returnPaddingValue = paddingValue;
                ImageNormalizer.ConvertUnsigned16BitToSigned16Bit(imageBuffer.ByteArray);
                returnPaddingValue = paddingValue - 32768;

                return returnPaddingValue;
            }
        }

        /// <summary>
        /// Renders VR or IP views into RGB secondary-capture data and hands them to a derived-image
        /// callback client; both save methods report back on every path.
        /// </summary>
        private static class SecondaryCapture
        {
            public static void SaveVRTo(IServiceClientFactory serviceClientFactory, Payload payload, EndpointAddress10 callbackAddress,
                IVrRenderer vrRenderer, object vrRendererLock, IAborter vrAborter,
                VolumeDataManager dataManager, IVolumeAnalysisResults analysisResults,
                IntegerSize2 sizeInPixels, Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
                IntensityTransform intensityTransform, Range imageDataValueRange,
                Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
                DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling,
                bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly,
                double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, byte[] combinedOverlayBitmap)
            {
                // Stays false unless the capture info is built; the flag and the info are sent
                // together from the finally block.
                bool sendSuccespfulCapture = false;
                SecondaryCaptureInfo captureInfo = new SecondaryCaptureInfo();

                try
                {
                    captureInfo = CreateSecondaryCaptureInfo(
                        vrRenderer, vrRendererLock, vrAborter,
                        dataManager, analysisResults, sizeInPixels, volumeToViewTransform,
                        patientToVolumeTransform, intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace,
                        clippedVolumeBoundsInVolumeSpace, downsizeLevel, superSampling,
                        doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity,
                        sculptDomain, combinedOverlayBitmap);
                    sendSuccespfulCapture = true;
                }
                catch (Exception exception)
                {
                    // Critical exceptions are rethrown, but the finally block still notifies the
                    // client first, sending the initial empty SecondaryCaptureInfo with false
                    // because captureInfo was not set to null on that path.
                    if (exception.IsCritical())
                    {
                        throw;
                    }

                    _Log.Warn("Exception in renderer when attempting to save MPR image:");
                    _Log.Warn(exception);
                    captureInfo = null;
                }
                finally
                {
                    // The channel comes from the supplied factory over the local binding and is
                    // closed, or aborted on error, whatever the notification call does.
                    IDerivedImageChannel channel = serviceClientFactory.CreateDerivedImageServiceClient(
                        VolumeServiceHelpers.LocalBinding, callbackAddress.ToEndpointAddress());
                    try
                    {
                        channel.SecondaryCaptureImageDataReadyForCreation(payload, captureInfo, sendSuccespfulCapture);
                    }
                    finally
                    {
                        channel.CloseOrAbortOnException();
                    }
                }
            }

            /// <summary>
            /// Same flow as SaveVRTo, building the capture with the IP overload of
            /// CreateSecondaryCaptureInfo and passing the brightness table through.
            /// </summary>
            public static void SaveIPTo(IServiceClientFactory serviceClientFactory, Payload payload,
                EndpointAddress10 callbackAddress, IIpVrRenderer ipVrRenderer,
                object ipVrRendererLock, IAborter ipVrAborter, VolumeDataManager dataManager,
                IVolumeAnalysisResults analysisResults, IntegerSize2 sizeInPixels,
                Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, OkRendering.ProjectionMode projectionMode,
                Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel,
                bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity,
                ImmutableCollection<UserSculptAction> sculptDomain, byte[] brightnessTable, byte[] combinedOverlayBitmap)
            {
                bool sendSuccespfulCapture = false;
                SecondaryCaptureInfo captureInfo = new SecondaryCaptureInfo();

                try
                {
                    captureInfo = CreateSecondaryCaptureInfo(
                        ipVrRenderer, ipVrRendererLock, ipVrAborter,
                        dataManager, analysisResults, sizeInPixels, volumeToViewTransform,
                        patientToVolumeTransform, projectionMode, clippedVolumeBoundsInVolumeSpace,
                        downsizeLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain, brightnessTable,
                        combinedOverlayBitmap);
                    sendSuccespfulCapture = true;
                }
                catch (Exception exception)
                {
                    if (exception.IsCritical())
                    {
                        throw;
                    }

                    _Log.Warn("Exception in renderer when attempting to save MPR image:");
                    _Log.Warn(exception);
                    captureInfo = null;
                }
                finally
                {
                    IDerivedImageChannel channel = serviceClientFactory.CreateDerivedImageServiceClient(
                        VolumeServiceHelpers.LocalBinding, callbackAddress.ToEndpointAddress());
                    try
                    {
                        channel.SecondaryCaptureImageDataReadyForCreation(payload, captureInfo, sendSuccespfulCapture);
                    }
                    finally
                    {
                        channel.CloseOrAbortOnException();
                    }
                }
            }

            // Function will clean-up all managed and unmanaged resources used by function.
            [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
                Justification = "Cannot leak internal memory buffer outside of scope.")]
            private static SecondaryCaptureInfo CreateSecondaryCaptureInfo(
                IVrRenderer vrRenderer, object vrRendererLock, IAborter vrAborter,
                VolumeDataManager dataManager, IVolumeAnalysisResults analysisResults, IntegerSize2 sizeInPixels, Matrix44 volumeToSecondaryCaptureViewTransform,
                Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform,
                Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
                DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling,
                bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity,
                ImmutableCollection<UserSculptAction> sculptDomain, byte[] combinedOverlayBitmap)
            {
                SecondaryCaptureInfo info = new SecondaryCaptureInfo();
                // An ARGB32 scratch buffer of 4 bytes per pixel, disposed when the using ends; the
                // pixels leave it as the new RGB array built by ArgbToRgb.
                using (MemoryBuffer<uint> destinationBuffer = new MemoryBuffer<uint>(sizeInPixels.Area()*4))
                {
                    // This read lock surrounds the whole render and RenderVolumeForVR takes it
                    // again inside, so read locks nest here.
                    dataManager.ImageStackLock.EnterReadLock();
                    try
                    {
                        RenderVolumeForVR(vrRenderer, vrRendererLock, vrAborter,
                            dataManager, analysisResults, destinationBuffer, sizeInPixels.Width, sizeInPixels.Height,
                            volumeToSecondaryCaptureViewTransform, patientToVolumeTransform, intensityTransform,
                            imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace,
                            downsizeLevel, ConvertSuperSampling(superSampling), doInvertedBodySegmentation, 
                            doBoneSegmentation, showBodyDomainOnly,
                            boneDomainOpacity, sculptDomain);
                    }
                    finally
                    {
                        dataManager.ImageStackLock.ExitReadLock();
                    }

                    //We want the overlays composited into the image before we save it, 
                    //so that they appear in the secondary capture generated for the DICOM image
                    CompositeOverlays(combinedOverlayBitmap, sizeInPixels, destinationBuffer);
                
                    // Alpha is dropped only after the overlays were blended in, leaving 3 bytes
                    // per pixel.
                    info.PixelData = ArgbToRgb(destinationBuffer.ByteArray, sizeInPixels);
                }

                // The header describes 8-bit unsigned interleaved RGB with three samples, matching
                // ArgbToRgb's output; VRDisplayType is SVR here and MIP in the IP overload.
                info.Rows = sizeInPixels.Height;
                info.Columns = sizeInPixels.Width;
                info.BitsAllocated = 8;
                info.BitsUsed = 8;
                info.BurnedInAnnotations = false;
                info.HighBit = 7;
                // The stored patient-to-view transform chains patient-to-volume with the
                // volume-to-view transform used for this render.
                info.PatientToSecondaryCaptureViewTransform =
                    patientToVolumeTransform.Multiply(volumeToSecondaryCaptureViewTransform);
                info.PhotometricInterpretation = PhotometricInterpretation.Rgb;
                info.PixelRepresentation = PixelRepresentation.Unsigned;
                info.PlanarConfiguration = PlanarConfiguration.Interleaved;
                info.SamplesPerPixel = 3;
                info.VRDisplayType = VRDisplayType.SVR;
                // Records dataManager.ImageIds as the capture's source image sequence.
                info.SourceImageSequence = dataManager.ImageIds;

                return info;
            }

            /// <summary>
            /// Wraps existing memory as a 32bpp ARGB Bitmap without copying it, so that memory must
            /// stay valid and at the same address for the bitmap's whole lifetime.
            /// </summary>
            private static Bitmap CreateRGBABitmapFromArray(IntPtr dataPointer, IntegerSize2 sizeInPixels)
            {
                return new Bitmap(sizeInPixels.Width, sizeInPixels.Height,
                    Valvaren.Hrs.Framework.Presentation.PixelFormatExtensions.GetDWordAlignedStride(System.Drawing.Imaging.PixelFormat.Format32bppArgb, sizeInPixels.Width),
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb, dataPointer);
            }

            // Function will clean-up all managed and unmanaged resources used by function.
            [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
                Justification = "Cannot leak internal memory buffer outside of scope.")]
            private static SecondaryCaptureInfo CreateSecondaryCaptureInfo(
                IIpVrRenderer ipVrRenderer, object ipVrRendererLock, IAborter ipVrAborter,
                VolumeDataManager dataManager, IVolumeAnalysisResults analysisResults, IntegerSize2 sizeInPixels, Matrix44 volumeToSecondaryCaptureViewTransform,
                Matrix44 patientToVolumeTransform, OkRendering.ProjectionMode projectionMode,  Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel,
                bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly,
                double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, byte[] brightnessTable, byte[] combinedOverlayBitmap)
            {
                SecondaryCaptureInfo info = new SecondaryCaptureInfo();
                // Two scratch buffers: 16-bit gray for the IP render and ARGB32 for the colored
                // result that overlays and the RGB conversion then use.
                using (MemoryBuffer<uint> destinationBuffer = new MemoryBuffer<uint>(sizeInPixels.Area() * 4))
                {
                    using (MemoryBuffer<ushort> buffer = new MemoryBuffer<ushort>(sizeInPixels.Area() * 2))
                    {
                        dataManager.ImageStackLock.EnterReadLock();
                        try
                        {
                            RenderVolumeForIP(ipVrRenderer, ipVrRendererLock, ipVrAborter,
                                dataManager, analysisResults, buffer, sizeInPixels, volumeToSecondaryCaptureViewTransform,
                                patientToVolumeTransform, projectionMode, clippedVolumeBoundsInVolumeSpace,
                                downsizeLevel, doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly,
                                boneDomainOpacity, sculptDomain);
                        }
                        finally
                        {
                            dataManager.ImageStackLock.ExitReadLock();
                        }
                        // ColorLookup.SixteenToArgb colors the 16-bit result through the
                        // brightness table into destinationBuffer; it runs after the read lock has
                        // been released.
                        ColorLookup.SixteenToArgb(buffer, destinationBuffer.Pointer, brightnessTable);
                    }

                    //We want the overlays composited into the image before we save it, 
                    //so that they appear in the secondary capture generated for the DICOM image
                    CompositeOverlays(combinedOverlayBitmap, sizeInPixels, destinationBuffer);

                    info.PixelData = ArgbToRgb(destinationBuffer.ByteArray, sizeInPixels);
                }

                info.Rows = sizeInPixels.Height;
                info.Columns = sizeInPixels.Width;
                info.BitsAllocated = 8;
                info.BitsUsed = 8;
                info.BurnedInAnnotations = false;
                info.HighBit = 7;
                info.PatientToSecondaryCaptureViewTransform =
                    patientToVolumeTransform.Multiply(volumeToSecondaryCaptureViewTransform);
                info.PhotometricInterpretation = PhotometricInterpretation.Rgb;
                info.PixelRepresentation = PixelRepresentation.Unsigned;
                info.PlanarConfiguration = PlanarConfiguration.Interleaved;
                info.SamplesPerPixel = 3;
                info.VRDisplayType = VRDisplayType.MIP;
                info.SourceImageSequence = dataManager.ImageIds;

                return info;
            }

            private static void CompositeOverlays(byte[] combinedOverlayBitmap, IntegerSize2 sizeInPixels, MemoryBuffer<uint> destinationBuffer)
            {
                // A missing overlay is an error rather than a no-op, so every secondary capture
                // must supply an overlay bitmap.
                if (combinedOverlayBitmap == null)
                {
                    throw new ArgumentNullException("combinedOverlayBitmap");
                }
                // The overlay must hold at least stride times height bytes of 32bpp ARGB; with a
                // stride of width * 4, 640 by 480 needs 1228800 bytes.
                int overlayStride = Valvaren.Hrs.Framework.Presentation.PixelFormatExtensions.GetDWordAlignedStride(
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb, sizeInPixels.Width);
                if (overlayStride < 0 || sizeInPixels.Height < 0 ||
                    combinedOverlayBitmap.LongLength < (long)overlayStride * sizeInPixels.Height)
                {
                    throw new ArgumentException("the overlay bitmap length mismatches the width/height", "combinedOverlayBitmap");
                }

                // The destination Bitmap wraps the render buffer itself, so drawing on it changes
                // the capture pixels in place.
                using (Bitmap bitmap = CreateRGBABitmapFromArray(destinationBuffer.Pointer, sizeInPixels))
                {
                    using (Graphics Gimage = Graphics.FromImage(bitmap))
                    {
                        // Pinning keeps the managed overlay array at a fixed address while a
                        // Bitmap wraps it; the handle is freed only after that Bitmap is disposed.
                        GCHandle handle = GCHandle.Alloc(combinedOverlayBitmap, GCHandleType.Pinned);
                        try
                        {
                            using (Bitmap overlayBitmap = CreateRGBABitmapFromArray(Marshal.UnsafeAddrOfPinnedArrayElement(combinedOverlayBitmap, 0), sizeInPixels))
                            {
                                // SourceOver blends the overlay by its alpha, so fully transparent
                                // overlay pixels leave the rendered pixels unchanged.
                                Gimage.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                                Gimage.DrawImageUnscaled(overlayBitmap, 0, 0);
                            }
                        }
                        finally
                        {
                            handle.Free();
                        }
                    }
                }
            }

            /// <summary>
            /// Format32bppArgb stores each pixel as B, G, R, A in memory, so bytes 2, 1 and 0 of
            /// each group give R, G and B: a pixel stored as 33 22 11 FF becomes 11 22 33. The loop
            /// follows the source length, which has to be 4 * Area for the output to fit.
            /// </summary>
            private static byte[] ArgbToRgb(byte[] source, IntegerSize2 sizeInPixels)
            {
                var destination = new byte[sizeInPixels.Area() * 3];
                int d = 0;
                for (int s = 0; s < source.Length; s += 4, d += 3)
                {
                    destination[d] = source[s + 2];     // R
                    destination[d + 1] = source[s + 1]; // G
                    destination[d + 2] = source[s + 0]; // B
                }
                return destination;
            }
        }

        /// <summary>
        /// Renders MPR views into 16-bit derived-image data and delivers them to a callback client,
        /// either as one image or as a numbered series.
        /// </summary>
        private static class DerivedImageCapture
        {
            private static readonly ILog _Log = LogManager.GetLogger(typeof(DerivedImageCapture));

            public static void SaveMprSeriesTo(Payload payload, EndpointAddress10 callbackAddress,
                IMprRenderer mprRenderer, object mprRendererLock, IAborter mprAborter,
                VolumeDataManager dataManager, int widthInPixels, int heightInPixels,
                Matrix44[] volumeToViewTransform, Matrix44[] viewToPatientTransform,
                OrientationDescription orientationDescription, ProjectionMode slabRenderingMode,
                int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM,
                string frameOfReferenceId, double window, double level,
                double? rescaleSlope, double? rescaleIntercept,
                PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
            {
                DerivedSeriesServiceClient client = new DerivedSeriesServiceClient(
                    VolumeServiceHelpers.LocalBinding, callbackAddress.ToEndpointAddress());
                try
                {
                    bool cancelDueToClientDisconnection = false;
                    // Announces the series length before any image, then sends images numbered
                    // from 1; viewToPatientTransform is indexed in step, so it needs at least as
                    // many entries as volumeToViewTransform.
                    client.BeginSeriesCapture(payload, volumeToViewTransform.Length);
                    for (int i = 0; i < volumeToViewTransform.Length && !cancelDueToClientDisconnection; ++i)
                    {
                        DerivedImageInfo info = CreateDerivedImageInfo(
                            mprRenderer, mprRendererLock, mprAborter,
                            dataManager, widthInPixels, heightInPixels,
                            volumeToViewTransform[i], viewToPatientTransform[i], orientationDescription,
                            slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM,
                            frameOfReferenceId, window, level,
                            rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus);
                        // ReceiveImage returning false stops the loop after the current image, and
                        // the series is then ended as Canceled instead of Success.
                        cancelDueToClientDisconnection = !client.ReceiveImage(i + 1, info);
                    }

                    if (cancelDueToClientDisconnection)
                    {
                        client.EndSeriesCapture(OperationCompletedStatus.Canceled);
                    }
                    else
                    {
                        client.EndSeriesCapture(OperationCompletedStatus.Success);
                    }
                }
                catch (RendererAbortedException)
                {
                    // An abort of the series aborter, which Dispose sets, ends the series as
                    // Canceled rather than Failed.
                    client.EndSeriesCapture(OperationCompletedStatus.Canceled);
                }
                catch (Exception exception)
                {
                    if (exception.IsCritical())
                    {
                        throw;
                    }

                    _Log.Warn("Exception in renderer when attempting to save MPR image:");
                    _Log.Warn(exception);
                    // Reporting the failure can itself fail when the client is gone; communication
                    // errors and timeouts are logged and swallowed, and any other exception
                    // propagates.
                    try
                    {
                        client.EndSeriesCapture(OperationCompletedStatus.Failed);
                    }
                    catch (Exception teardownException)
                    {
                        if (teardownException is CommunicationException || teardownException is TimeoutException)
                        {
                            _Log.Warn(string.Format(
                                CultureInfo.InvariantCulture,
                                "Exception informing of failure to save MPR image"), teardownException);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                finally
                {
                    // The client is closed, or aborted on error, on every path, including rethrown
                    // critical exceptions.
                    client.CloseOrAbortOnException();
                }
            }

            public static void SaveMprTo(Payload payload, EndpointAddress10 callbackAddress,
                IMprRenderer mprRenderer, object mprRendererLock, IAborter mprAborter,
                VolumeDataManager dataManager, int widthInPixels, int heightInPixels,
                Matrix44 volumeToViewTransform, Matrix44 viewToPatientTransform, OrientationDescription orientationDescription,
                ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM,
                string frameOfReferenceId, double window, double level,
                double? rescaleSlope, double? rescaleIntercept,
                PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
            {
                // Unlike the series path, one ImageDataReadyForCreation call carries both the
                // result and the success flag from the finally block; a failure sends null info
                // with false.
                bool sendSuccespfulCapture = false;
                DerivedImageInfo info = new DerivedImageInfo();

                try
                {
                    info = CreateDerivedImageInfo(
                        mprRenderer, mprRendererLock, mprAborter,
                        dataManager, widthInPixels, heightInPixels,
                        volumeToViewTransform, viewToPatientTransform, orientationDescription,
                        slabRenderingMode, sliceCount, sliceSpacingVoxels, sliceThicknessMM,
                        frameOfReferenceId, window, level,
                        rescaleSlope, rescaleIntercept, photometricInterpretation, sequenceStatus);
                    sendSuccespfulCapture = true;
                }
                catch (Exception exception)
                {
                    if (exception.IsCritical())
                    {
                        throw;
                    }

                    _Log.Warn("Exception in renderer when attempting to save MPR image:");
                    _Log.Warn(exception);
                    info = null;
                }
                finally
                {
                    DerivedImageServiceClient client = new DerivedImageServiceClient(
                        VolumeServiceHelpers.LocalBinding, callbackAddress.ToEndpointAddress());
                    try
                    {
                        client.ImageDataReadyForCreation(payload, info, sendSuccespfulCapture);
                    }
                    finally
                    {
                        client.CloseOrAbortOnException();
                    }
                }
            }

            // Function will clean-up all managed and unmanaged resources used by function.
            [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
                Justification = "Cannot leak internal memory buffer outside of scope.")]
            private static DerivedImageInfo CreateDerivedImageInfo(
                IMprRenderer mprRenderer, object mprRendererLock, IAborter mprAborter,
                VolumeDataManager dataManager, int widthInPixels, int heightInPixels,
                Matrix44 volumeToViewTransform, Matrix44 viewToPatientTransform,
                OrientationDescription orientationDescription,
                ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels, double sliceThicknessMM,
                string frameOfReferenceId, double window, double level,
                double? rescaleSlope, double? rescaleIntercept,
                PhotometricInterpretation photometricInterpretation, SequenceStatus sequenceStatus)
            {
                DerivedImageInfo info = new DerivedImageInfo();
                // The 16-bit buffer is width * height * 2 bytes, exactly what RenderVolumeForMpr
                // accepts.
                using (MemoryBuffer<UInt16> buffer = new MemoryBuffer<UInt16>(widthInPixels*heightInPixels*2))
                {
                    dataManager.ImageStackLock.EnterReadLock();
                    bool originalPixelDataIsSigned;
                    IEnumerable<ImageId> sourceImageIds;
                    int minOfVolumeDataRange;
                    CompressionInfo? worstImageCompressionData;
                    bool volumeIsComplete;
                    int imagesToLoad;
                    int imagesLoaded;
                    try
                    {
                        RenderVolumeForMpr(mprRenderer, mprRendererLock, mprAborter,
                            dataManager, buffer, widthInPixels, heightInPixels, volumeToViewTransform,
                            slabRenderingMode, sliceCount, sliceSpacingVoxels);
                        // State is read under the same read lock as the render, so signedness,
                        // data minimum, source IDs, compression and load counts describe the
                        // volume just rendered.
                        originalPixelDataIsSigned = dataManager.State.OriginalPixelDataIsSigned.Value;
                        sourceImageIds = dataManager.ImageIds;
                        minOfVolumeDataRange = dataManager.State.DataRange.Value.Min;
                        worstImageCompressionData = dataManager.State.WorstImageCompression.Value;

                        imagesToLoad = dataManager.State.ImagesToLoad.Value;
                        imagesLoaded = dataManager.State.ImagesLoaded.Value;
                        // The volume counts as complete unless VolumeMayBeIncomplete says
                        // otherwise, given whether all images are loaded and the caller's sequence
                        // status.
                        volumeIsComplete = !(VolumeMayBeIncomplete.ComputeValue(AllImagesLoaded.ComputeValue(imagesToLoad, imagesLoaded),
                                                                                sequenceStatus));
                    }
                    finally
                    {
                        dataManager.ImageStackLock.ExitReadLock();
                    }

                    // The padding remap and signed conversion touch only this private buffer, so
                    // they run after the read lock is released.
                    int paddingValue = ImageHelpers.RemapPaddingValueInImage(buffer, minOfVolumeDataRange);

                    if (originalPixelDataIsSigned)
                    {
                        // For signed source data the pixels and the padding value shift together,
                        // keeping PixelPadding equal to the value actually written.
                        paddingValue = ImageHelpers.ConvertUnsigned16BitToSigned16Bit(buffer, paddingValue);
                    }

#pragma warning disable 618
                    info.FORId = frameOfReferenceId;
#pragma warning restore 618
                    info.PixelPadding = paddingValue;
                    info.SourceImageSequence = sourceImageIds;
                    info.BurnedInAnnotations = false;
                    // Pixel spacing, aspect ratio, row and column orientation and image position
                    // are all derived from viewToPatientTransform alone.
                    ImageOrientationData imageOrientationData = new ImageOrientationData(viewToPatientTransform);
#pragma warning disable 618
                    info.PixelSpacing = imageOrientationData.PixelSpacing;
                    info.PixelAspectRatio = imageOrientationData.PixelAspectRatio;
                    info.RowImageOrientation = imageOrientationData.RowImageOrientation;
                    info.ColumnImageOrientation = imageOrientationData.ColumnImageOrientation;
                    info.ImagePositionPatient = imageOrientationData.ImagePosition;
#pragma warning restore 618
                    info.SliceThickness = sliceThicknessMM;
#pragma warning disable 618
                    info.SamplesPerPixel = 1.0;
#pragma warning restore 618
                    info.PhotometricInterpretation = photometricInterpretation;
                    info.PlanarConfiguration = PlanarConfiguration.Planar;
                    info.Rows = heightInPixels;
                    info.Columns = widthInPixels;
                    // 16 bits allocated and used with high bit 15 and one sample, matching the
                    // 16-bit buffer filled above.
                    info.BitsAllocated = 16;
                    info.BitsUsed = 16;
                    info.HighBit = 15;
                    info.PixelRepresentation = originalPixelDataIsSigned
                        ? PixelRepresentation.Signed : PixelRepresentation.Unsigned;
                    info.WindowWidth = window;
                    info.WindowLevel = level;
                    // HasSlopeIntercept needs both values; a lone slope or intercept is still
                    // copied but flagged as absent.
                    info.HasSlopeIntercept = (rescaleSlope != null && rescaleIntercept != null);
                    if (rescaleSlope != null)
                    {
                        info.Slope = (double)rescaleSlope;
                    }
                    if (rescaleIntercept != null)
                    {
                        info.Intercept = (double)rescaleIntercept;
                    }

                    info.PixelData = buffer.ByteArray;
#pragma warning disable 618
                    // A projection mode is recorded only for slabs of more than one slice.
                    if (sliceCount > 1)
                    {
                        info.ProjectionModeDescription = slabRenderingMode;
                    }
#pragma warning restore 618
                    info.OrientationDescription = orientationDescription;
                    // When compression data is known its lossy history, method and ratio are
                    // copied; otherwise the image is marked not lossy, with an empty method and
                    // ratio 0.
                    if (worstImageCompressionData.HasValue)
                    {
                        CompressionInfo compressionData = (CompressionInfo)worstImageCompressionData;
#pragma warning disable 618
                        info.IsLossyCompressed = compressionData._hasLossyHistory;
                        info.LossyCompressionMethod = compressionData.CompressionMethod;
                        info.LossyCompressionRatio = compressionData._compressionRatio;
#pragma warning restore 618
                    }
                    else
                    {
#pragma warning disable 618
                        info.IsLossyCompressed = false;
                        info.LossyCompressionMethod = "";
                        info.LossyCompressionRatio = 0.0;
#pragma warning restore 618
                    }
#pragma warning disable 618
                    info.IsVolumeComplete = volumeIsComplete;
#pragma warning restore 618
                }

                return info;
            }
        }

        /// <summary>
        /// Raised by the render helpers when the aborter is set or the renderer reports Aborted;
        /// public render methods turn it into VolumeServiceCallAbortedFault, and the series save
        /// ends as Canceled.
        /// </summary>
        [Serializable]
        private class RendererAbortedException : Exception, ISerializable
        {
            public RendererAbortedException()
            {
            }

            public RendererAbortedException(string message)
                : base(message)
            {
            }

            /// <summary>
            /// Serialization constructor required by the Serializable exception pattern so the
            /// exception can be rebuilt from SerializationInfo.
            /// </summary>
            protected RendererAbortedException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Raised for any render status other than Success, NoOperation or Aborted; callers see it
        /// only as a VolumeServiceFault or a failed save.
        /// </summary>
        [Serializable]
        private class RendererFailedException : Exception, ISerializable
        {
            public RendererFailedException()
            {
            }

            public RendererFailedException(string message)
                : base(message)
            {
            }

            protected RendererFailedException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }
    }
}
