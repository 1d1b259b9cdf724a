using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Windows.Threading;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Dictionary.Services;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Services.Client;
using Image = Valvaren.Hrs.Services.Client.Image;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Client-side component to control the loading of volume data contained within volumes.
    /// </summary>
    public class VolumeLoader : IVolumeLoader, IImageProviderCallback, IDisposable
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(VolumeLoader));

        private int _imagesLoadedSinceLastMemoryCheck;
        private readonly object _lockObject = new object();

        /// <summary>
        /// The image provider.
        /// </summary>
        private DuplexChannelFactory<IImageProvider> _imageProviderFactory;
        private IImageProvider _imageProvider;

        private IVolumeLoading _volumeLoading;

        private IResourcesStatusManager _resourcesStatusManager;

        private bool _firstCall = true;

        private HashSet<ImageId> _imagesRequestedByClient = new HashSet<ImageId>();
        private long _studyIdRequested;

        private bool _disposed;

        private readonly BackgroundWorkDispatcher _volumeLoaderDispacher = new BackgroundWorkDispatcher();
        private Exception _exception;

        /// <summary>
        /// When volume loads are aborted, we must ignore any inbound images.
        /// </summary>
        private bool _ignoreImageLoadedCallbacks;

        /// <summary>
        /// The number of images to be loaded before a memory check is performed.
        /// </summary>
        private const int _ImagesLoadedCountBeforeMemoryCheck = 50;

        private readonly Action _onError;

        /// <summary>
        /// The constructor.
        /// </summary>
        internal VolumeLoader(Action onError, IVolumeLoading volumeLoading, IResourcesStatusManager resourcesStatusManager)
        {
            _onError = onError;
            _volumeLoading = volumeLoading;
            _resourcesStatusManager = resourcesStatusManager;
            CreateChannels();
        }

        public void LoadImages(VolumeInformation volumeInformation)
        {
            ThrowIfDisposed();

            // Returns before any loading starts. The work runs later on the loader dispatcher, and
            // once any queued action has failed, this one is skipped as well.
            // The priority overload: Mono lacks BeginInvoke(Delegate, params object[]); Normal is
            // what that overload uses.
            _volumeLoaderDispacher.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(() => TryInvokeActionAndHandleError(() => CheckMemoryUsageAndLoadImages(volumeInformation))));
        }

        /// <summary>
        /// This method is called by the image provider when an image has arrived from the server.
        /// </summary>
        /// <param name="image">The image.</param>
        public void ImageLoaded(Image image)
        {
            // Called by the image service. The image is queued on the same dispatcher as load
            // requests, so it is handled under the same lock and error rules.
            _volumeLoaderDispacher.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(() => TryInvokeActionAndHandleError(() => AddImageAndCheckMemoryUsage(image))));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// WCF endpoint for the image provider.
        /// </summary>
        public static EndpointAddress ImageProviderEndpoint
        {
            get
            {
                var uri = ApplicationServices.Configuration.GetString(
                    ConfigurationId.ImageProviderEndpoint.Id, ServiceUris.ImageProviderUri.ToString());
                var addr = new EndpointAddress(uri);
                return addr;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Setting the flag before the dispatcher shuts down makes any queued work that
                    // still runs see it and return without touching the channel.
                    lock (_lockObject)
                    {
                        _disposed = true;
                    }

                    _volumeLoaderDispacher.Dispatcher.InvokeShutdown();

                    lock (_lockObject)
                    {
                        _resourcesStatusManager.Dispose();
                        try
                        {
                            CloseImageProviderChannel();
                        }
                        catch (Exception ex)
                        {
                            _Log.Warn("Exception during disposal / shutdown of volume loader thread:");
                            _Log.Warn(ex);
                        }
                    }
                }
            }
        }

        protected void ThrowIfDisposed()
        {
            lock (_lockObject)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("Cannot invoke method upon disposed object");
                }
            }
        }

        /// <summary>
        /// Runs on the loader dispatcher. It holds _lockObject throughout, so it never overlaps an
        /// image being added or a disposal.
        /// </summary>
        private void CheckMemoryUsageAndLoadImages(VolumeInformation volumeInformation)
        {
            lock (_lockObject)
            {
                if (_disposed)
                {
                    _Log.WarnFormat(CultureInfo.InvariantCulture,
                        "VolumeLoader: images NOT loaded - the volume loader has been disposed.");
                    return;
                }

                bool force = false;

                // Notify volume loading instance of the current volume information.
                if (_volumeLoading.SetVolumeInformation(volumeInformation))
                {
                    // Wipes out all volume loading state.
                    force = true;
                }

                // Determine if images need to be re-loaded.
                var currentRequiredImageIdSet = new HashSet<ImageId>(volumeInformation.ImageIds);

                // NOTE: If the user changes viewing modes within a volume, this will cause the images to be re-loaded.
                // However, the user has not really exited the same volume so the volume loading statistics would continue
                // on where they left off (e.g. continuing loading thru the volume) if the images didn't need to be re-loaded.
                // However, how are volume loading stats effected if the user changes viewing mode in the volume?
                // For instance, if the user goes to a DVR view and then back to the MPR view, the statistical framework will
                // report X images loaded out of Y images loaded in the volume. Y could be different than the previous
                // DVR view case that caused X to increment. Not sure if this really impacts anything, however.
                if (_imagesRequestedByClient.Except(currentRequiredImageIdSet).Any())
                {
                    force = true;
                }

                _Log.InfoFormat(CultureInfo.InvariantCulture,
                    "Study: {0} Sequence: {1}.", volumeInformation.StudyId, volumeInformation.SequenceId);


                _Log.InfoFormat(CultureInfo.InvariantCulture,
                    "LoadImages called to load {0} images{1}.",
                    currentRequiredImageIdSet.Count(), force ? " (forced)" : string.Empty);

                List<ImageId> imageIdById;

                if (force)
                {
                    // If forced, re-load all images.
                    if (!_firstCall)
                    {
                        // Abort image download from last load request first.
                        AbortImageLoading();
                    }
                    imageIdById = volumeInformation.ImageIds.ToList();
                }
                else
                {
                    // Be more specific about the set of image ids that should be retrieved/re-retrieved.
                    imageIdById = volumeInformation.ImageIds.Except(_imagesRequestedByClient).ToList();
                }

                var imageSetDefinition = new ImageSetDefinition
                {
                    SequenceId = volumeInformation.SequenceId,
                    StudyId = volumeInformation.StudyId,
                    ImageIds = imageIdById
                };

                // This is the size of the whole volume, not the count just requested. With 3
                // images already requested and 1 new one, it is 4.
                int imagesToLoad = currentRequiredImageIdSet.Count;

                _volumeLoading.State.ImagesToLoad.Value = imagesToLoad;

                _resourcesStatusManager.RecalculateMemoryRequirement();

                // An earlier abort leaves the flag set. It is cleared here so that images from
                // this request are accepted.
                _ignoreImageLoadedCallbacks = false;

                if (_volumeLoading.State.ResourcesAvailableForVolume.Value !=
                    ResourcesStatus.None)
                {
                    // When nothing new is needed, no request is sent and the previously requested
                    // set is kept. The periodic memory check is still started.
                    if (imageIdById.Any())
                    {
                        _Log.InfoFormat(CultureInfo.InvariantCulture,
                            "VolumeLoader: Loading {0} new images of {1} total images in volume from study {2}, sequence {3}{4}.",
                            imageIdById.Count, imagesToLoad, volumeInformation.StudyId, volumeInformation.SequenceId, force ? " ([re-]loading all images)" : string.Empty);
                        _imageProvider.LoadImageSet(imageSetDefinition);

                        if (_Log.IsDebugEnabled)
                        {
                            foreach (ImageId id in imageIdById)
                            {
                                _Log.DebugFormat(CultureInfo.InvariantCulture, "VolumeLoader: Image Requested: {0}", id);
                            }
                        }

                        // Recorded only after the request is sent. _studyIdRequested also names
                        // the folder that holds the hash files.
                        _imagesRequestedByClient = currentRequiredImageIdSet;
                        _studyIdRequested = imageSetDefinition.StudyId;
                    }
                    _resourcesStatusManager.StartPeriodicMemoryCheck();
                }
                else
                {
                    // The abort sets the ignore flag again and clears the loaded images, so
                    // nothing from this volume is kept.
                    AbortImageLoading();
                    _Log.WarnFormat(CultureInfo.InvariantCulture,
                        "VolumeLoader: Not enough memory available, so aborting load ({0} new images of {1} total images in volume from study {2}, sequence {3}).",
                        imageIdById.Count, imagesToLoad, volumeInformation.StudyId, volumeInformation.SequenceId);
                }

                _firstCall = false;
            }
        }

        /// <summary>
        /// Call the supplied action, but handle exceptions by recording them in a field.
        /// The action is not invoked if a prior exception has occurred.
        /// If it is a critical exception it will be re-thrown at the end of this method.
        /// </summary>
        /// <param name="action">The action; not invoked if an exception has previously occurred.</param>
        private void TryInvokeActionAndHandleError(Action action)
        {
            // After the first failure, _exception stays set and every later action is skipped.
            // _onError runs once, for that first failure, and never for a critical exception,
            // which is rethrown instead.
            if (_exception == null)
            {
                try
                { action(); }
                catch (Exception ex)
                {
                    _exception = ex;
                    if (ExceptionHelpers.IsCritical(ex))
                    {
                        throw;
                    }

                    _onError();
                }
            }
        }

        private void AddImageAndCheckMemoryUsage(Image image)
        {
            lock (_lockObject)
            {
                // Images still arriving from an aborted request, or after disposal, are dropped
                // without being added or counted.
                if (_disposed || _ignoreImageLoadedCallbacks)
                {
                    _Log.WarnFormat(CultureInfo.InvariantCulture,
                        "VolumeLoader: Image NOT loaded - {0}: {1}",
                        _disposed ? "the volume loader has been disposed." : "image callbacks being ignored.", image.Id);
                    return;
                }

                _Log.DebugFormat(CultureInfo.InvariantCulture, "VolumeLoader: Image Loaded: {0}", image.Id);

                // An image whose larger side is under 10 pixels is only logged. It is still added.
                if (image.SizeInPixels.Maximum < 10)
                {
                    _Log.WarnFormat(CultureInfo.InvariantCulture, "VolumeLoader: Small Image Loaded {0}, {1}", image.SizeInPixels, image.Id);
                }

                // A hash mismatch is only logged, so a corrupted image is still added below.
                CheckPixelIntegrity(image);

                // Add image to the underlying resource.
                _volumeLoading.AddImage(image);

                // Get the count of images remaining and volume loading is done if it goes to zero.
                int imagesLoaded = _volumeLoading.State.ImagesLoaded.Value;
                int imagesToLoad = _volumeLoading.State.ImagesToLoad.Value;

                // Equality means the volume is complete. More images than expected only produces a
                // warning.
                if (imagesLoaded == imagesToLoad)
                {
                    _Log.InfoFormat(CultureInfo.InvariantCulture, "VolumeLoader: Volume loading complete ({0} images)", imagesLoaded);
                }
                else if (imagesLoaded > imagesToLoad)
                {
                    _Log.WarnFormat(CultureInfo.InvariantCulture, "VolumeLoader: More images load than expected ({0} images loaded out of {1} expected)",
                        imagesLoaded, imagesToLoad);
                }

                _imagesLoadedSinceLastMemoryCheck++;
                // Because the test is "greater than", the check runs on the 51st image since the
                // last reset. Stopping and starting restarts the periodic check.
                if (_imagesLoadedSinceLastMemoryCheck > _ImagesLoadedCountBeforeMemoryCheck)
                {
                    _resourcesStatusManager.StopPeriodicMemoryCheck();
                    _resourcesStatusManager.StartPeriodicMemoryCheck();

                    if (_resourcesStatusManager.MemoryCheck() == ResourcesStatus.None)
                    {
                        AbortImageLoading();
                    }

                    // The counter is reset whether or not loading was aborted.
                    _imagesLoadedSinceLastMemoryCheck = 0;
                }
            }
        }

        private void CreateChannels()
        {
            CreateImageProviderChannel();
        }

        /// <summary>
        /// Abort image loading.
        /// </summary>
        private void AbortImageLoading()
        {
            // The flag is set first, so images already queued from the old request are dropped. It
            // stays set until the next load request clears it.
            _ignoreImageLoadedCallbacks = true;

            RecreateImageProviderChannel();
            _volumeLoading.ClearImages();
            _imagesRequestedByClient.Clear();
            _resourcesStatusManager.StopPeriodicMemoryCheck();
        }

        private void RecreateImageProviderChannel()
        {
            CloseImageProviderChannel();
            CreateImageProviderChannel();
        }

        private void CreateImageProviderChannel()
        {
            // This instance is the callback object, so images sent over the new channel arrive
            // through ImageLoaded.
            // Mono has no named pipes: there a net.pipe endpoint leaves the service without an image
            // provider (a load fails through the loader's error path).
            var endpoint = ImageProviderEndpoint;
            if (VolumeServiceHelpers.IsMono && endpoint.Uri.Scheme == Uri.UriSchemeNetPipe)
                return;
            _imageProviderFactory =
                new DuplexChannelFactory<IImageProvider>(this,
                VolumeServiceHelpers.CreateBinding(endpoint.Uri), endpoint);

            _imageProvider = _imageProviderFactory.CreateChannel();
        }

        private void CloseImageProviderChannel()
        {
            try
            {
                // Bye is only sent on an open channel. Communication and timeout failures are
                // logged and closing continues. Any other exception propagates before the channel
                // and factory are closed.
                if (_imageProvider is ICommunicationObject imageProviderCommunicationObject &&
                    imageProviderCommunicationObject.State == CommunicationState.Opened)
                {
                    _imageProvider.Bye();
                }
            }
            catch (Exception ex)
            {
                if (ex is CommunicationException || ex is TimeoutException)
                {
                    _Log.Warn("Exception calling ImageProvider.Bye():");
                    _Log.Warn(ex);
                }
                else
                {
                    throw;
                }
            }

            if (_imageProvider != null)
            {
                ChannelHelpers.CloseOrAbortOnException(_imageProvider);
            }

            if (_imageProviderFactory != null)
            {
                ChannelHelpers.CloseOrAbortOnException(_imageProviderFactory);
            }

            // Nulling both fields makes a second close do nothing.
            _imageProvider = null;
            _imageProviderFactory = null;
        }

        /// <summary>
        /// Check that pixel buffer has not been corrupted.
        /// Note: if there are unexpected transport-level corruptions (e.g. while writing characters in a string
        /// into the attachment input stream) then these would be detected - and throw
        /// FaultException(ContractFilterMismatch) - before the message  got passed into our message inspector
        /// where we would detect the corruption.  So a test of this specific case will not work - as
        /// the client address cannot be determined properly (a fault message cannot be sent back because
        /// the corruption means the client cannot be determined in the fault handler mechanism).
        /// </summary>
        /// <param name="image"></param>
        private void CheckPixelIntegrity(Image image)
        {
            // An image without a hash skips both the check and the stored-hash comparison, and no
            // file is written.
            if (image.PixelBuffer.PixelsHash != null)
            {
                var keyBytes = new byte[2] { 0x00, 0x00 };
                var sig = new HMACMD5(keyBytes);
                byte[] computedHash = sig.ComputeHash(image.PixelBuffer.Pixels);

                if (!(computedHash.SequenceEqual(image.PixelBuffer.PixelsHash)))
                {
                    _Log.ErrorFormat(CultureInfo.InvariantCulture,
                        "ImageTransfer: {0} => pixel buffer is corrupted", image.Id as object);
                }

                // Retrieve any previous sig from storage.
                try
                {
                    // The first load of an image writes its hash under the temp folder, keyed by
                    // study, then instance, frame and compression ratio. Later loads of the same
                    // key compare against that file.
                    string sigLocation = Path.Combine(Path.GetTempPath(), "VolumeImageHash");
                    if (!Directory.Exists(sigLocation))
                        Directory.CreateDirectory(sigLocation);

                    var studyLocation = Path.Combine(sigLocation, _studyIdRequested.ToString(CultureInfo.InvariantCulture));
                    if (!Directory.Exists(studyLocation))
                        Directory.CreateDirectory(studyLocation);

                    // folder/studyId/sopInstanceUid_frameNnumber_compressionRatio 
                    var sigFile = Path.Combine(studyLocation, string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", 
                        image.Id.SopInstanceUid, image.Id.FrameNumber, image.Compression.HasValue ? image.Compression.Value._compressionRatio : 1.0));

                    if (File.Exists(sigFile))
                    {
                        byte[] lastSavedComputedHash;
                        // The file layout is a 4-byte length followed by that many hash bytes. A
                        // 16-byte HMACMD5 hash gives a 20-byte file.
                        using (BinaryReader sr = new BinaryReader(new FileStream(sigFile, FileMode.Open)))
                        {
                            int numBytes = sr.ReadInt32();
                            lastSavedComputedHash = sr.ReadBytes(numBytes);
                        }

                        bool transferError = !(lastSavedComputedHash.SequenceEqual(computedHash));
                        if (transferError)
                        {
                            _Log.ErrorFormat(CultureInfo.InvariantCulture,
                                "ImageTransfer: {0} => pixel buffer hash differs from last load", image.Id as object);
                        }
                    }
                    else
                    {
                        // CreateNew throws an IOException if the file appeared after the Exists
                        // check. That exception is logged below. Exceptions that are not
                        // IOExceptions reach the caller.
                        using (BinaryWriter sw = new BinaryWriter(new FileStream(sigFile, FileMode.CreateNew)))
                        {
                            sw.Write(computedHash.Length);
                            sw.Write(computedHash);
                        }
                    }
                }
                catch (IOException ex)
                {
                    _Log.Error("ImageTransfer: I/O Exception:");
                    _Log.Error(ex);
                }                
            }
        }
    }
}
