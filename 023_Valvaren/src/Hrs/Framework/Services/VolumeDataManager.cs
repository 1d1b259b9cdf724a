using BitVolume = Ok.Rendering.BitVolume;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Ok.Rendering;

using log4net;

using Valvaren.Hrs.Core;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Interfaces;
using Valvaren.Hrs.Services.Client;

using Image = Valvaren.Hrs.Services.Client.Image;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// This class stores volume data internally as 16 bit. The actual original pixel data can be 8 or 16 bit - the image normalizer is used
    /// to stretch the data. To calculate a rescale slope and intercept that will span the likely data range (required for visualization),
    /// we track the minimum and maximum values of the original data as images are added.
    /// Because the original data can be signed or unsigned, we need to track if the original data is signed or unsigned in order to adjust the rescale slope and intercept correctly.
    /// This is tracked in State.OriginalPixelDataIsSigned.
    /// 
    /// To understand why we need to track if the original data is signed or unsigned, consider a pixel with data in the range xx-yy (pixel data value units, not volume units).
    /// For unsigned data, the rescale slope and intercept should rescale xx-yy to 0-65535. 
    /// For signed data, the rescale slope and intercept should rescale xx-yy to -32768 - 32767
    /// If we ignore the sign of the original data and don't treat signed and unsigned differently, we won't get the correct result.
    /// </summary>
    public partial class VolumeDataManager : IVolumeLoading, IDisposable
    {
        public VolumeDataManager(IResourcesStatusManager resourcesStatusManager, GetCallbacks getCallbacks, IVolumeSegmentation volumeSegmentation)
        {
            _resourcesStatusManager = resourcesStatusManager;
            _resourcesStatusManager.SetVolumeLoading(this);
            _imageStack.PaddingValue = ushort.MaxValue;
            // Key -1 with a null value means no downsizer, so the first read of
            // ImageStackDownsizer builds one.
            _downsizedImageStack = _emptyDownsizeStack;
            _volumeSegmentation = volumeSegmentation;
            _gatedVolumeEvents = new GatedVolumeEvents(State, Segmentation.State, getCallbacks, new TimeSinceLastAccessGateStrategy(GatedEventsInterval), GatedEventsInterval);
        }

        /// <summary>
        /// Runs only when Dispose was never called, and releases no managed objects.
        /// </summary>
        ~VolumeDataManager()
        {
            Dispose(false);
        }

        public bool SetVolumeInformation(VolumeInformation volumeInformation)
        {
            // Always true on the first call, when no earlier information exists.
            var volumeSizeChanged = _volumeInformation == null || volumeInformation.ChangedSignificantly(_volumeInformation);
            _volumeInformation = volumeInformation;
            // The translation depends on Information.Origin and the voxel size, so it must follow
            // the new information.
            UpdateClientVolumeSpaceToServiceVolumeSpaceTranslation();
            return volumeSizeChanged;
        }

        public void AddImage(Image image)
        {
            if (!image.Is16BitSignedOrUnsignedGrayscaleData())
            {
                throw new IncompatibleImageException("image being added is not of a supported type. only signed or unsigned 16bit greyscale data is supported");
            }
            if (!EnsureCompatibleSequenceImage(image))
            {
                throw new IncompatibleImageException("Image being added is not compatible with previously added images");
            }

            // The image has passed the type and compatibility checks but is neither stored nor
            // counted.
            if (_state.ResourcesAvailableForVolume.Value == ResourcesStatus.None)
            {
                // We don't normalize the image until resources are available.
                return; 
            }

            var normalizer = new ImageNormalizer(image, _histogram);

            try
            {
                // Don't allow windowing or analysis until all images have been added.
                _gatedVolumeEvents.Suspend();
                // Analysis is stopped before the write lock is requested so it releases the stack
                // it reads.
                _volumeSegmentation.StopAnalysisAndClearAnalysisImageStack();

                ImageStackLock.EnterWriteLock();
                try
                {
                    // If we can't detect the sign of the 16 bit pixel data, then we have to treat it as signed. So
                    // we use an 'or' to 'remember' if data was ever signed or unsigned. The assumption is that it will always
                    // be signed or always unsigned. Right or wrong the only alternative is not showing the data at all.
                    _state.DataRange.Value = _state.DataRange.Value.Or(new IntegerRange((int)normalizer.MinimumValue, (int)normalizer.MaximumValue));
                    _state.OriginalPixelDataIsSigned.Value = _state.OriginalPixelDataIsSigned.Value || normalizer.OriginalPixelDataIsSigned;

                    // SortedList.Add throws on a duplicate key, so the earlier image at this
                    // location is dropped and the new one replaces it.
                    if (_images.ContainsKey(image.LocationAlongNormal))
                    {
                        // This can happen with anonymised data; possibly elsewhere too.
                        _images.Remove(image.LocationAlongNormal);
                    }
                    _images.Add(image.LocationAlongNormal, image);

                    // NB: we use the 3rd overload of MemoryRasterImage.SetBuffer because it takes 2 bytes per pixel, and does not create a copy of the array.
                    // There is a problem with stridedness that can cause initialisation and refreshes of the volume display to fail, but apparently only on the client's 32-bit PC.
                    // This might be a problem in ok.rendering: MemoryRasterImage.SetBuffer(int,int...) assumes strideless rasters, but only when using System.Drawing.Image.
                    // (4-byte boundaries should be ample for a uint16_t)
                    var imageToStore = new IdentifiableMemoryRasterImage(image.Id, false);
                    // The stride is exactly 2 bytes times the width, so rows are stored with no
                    // padding.
                    imageToStore.SetBuffer(new GrayscalePixelFormat(2, false), 2 * image.PixelBuffer.Size.Width, new System.Drawing.Size(image.PixelBuffer.Size.Width, image.PixelBuffer.Size.Height), image.PixelBuffer.Pixels);

                    // Converts a patient position in mm to voxel units from the volume origin.
                    // Example: 10 mm from the origin with 0.5 mm voxels gives 20. Magnitude is
                    // never negative, so this is a distance, not a signed offset.
                    Func<Vector3, double> distanceFromFirstPixelOfVolume = position => (position - Information.Origin).Magnitude() / Information.VoxelDimensionMM;
                    double imageStackPosition = distanceFromFirstPixelOfVolume(image.Position);
                    // True for the first image ever added, or for any image that lies before the
                    // current first one.
                    if (!_firstImagePatientPosition.HasValue || imageStackPosition < distanceFromFirstPixelOfVolume(_firstImagePatientPosition.Value))
                    {
                        // The first image position needs rebasing whenever we add a slice before the current first image. Example: Missing slice 1, adding slice 0.
                        // Adding images earlier than the first image makes us effectively lose track of the position
                        // of the first image (which is stored in _firstImagePatientPosition). So we rebase it here to what it really is.
                        if (_imageStack.NumberOfImages > 0)
                        {
                            // Example: the current first image at 20 voxels and the new one at 18
                            // give 2, so slices already in the stack move relative to the new z 0.
                            double offsetBetweenFirstImageAtPositionZero = distanceFromFirstPixelOfVolume(_firstImagePatientPosition.Value) - imageStackPosition;
                            _imageStack.ReBaseImageZPositions(offsetBetweenFirstImageAtPositionZero);
                        }

                        if (_firstImagePatientPosition != null)
                        {
                            // We need to remove the duplicate image or else the first (real) image will be inserted
                            // at the same z and overwrite it.
                            _imageStack.RemoveImage(0);
                        }

                        // We need to store the top raster image a second time with a further z offset to account for the fact
                        // that the first image position is not actually the beginning of the volume.
                        var firstImageBisectingFace = new IdentifiableMemoryRasterImage(image.Id, true);
                        // The face shares the slice's pixel array, so the same data is shown at
                        // both z positions.
                        firstImageBisectingFace.SetBuffer(new GrayscalePixelFormat(2, false), 2 * image.PixelBuffer.Size.Width, new System.Drawing.Size(image.PixelBuffer.Size.Width, image.PixelBuffer.Size.Height), image.PixelBuffer.Pixels);
                        _firstImagePatientPosition = image.Position;
                        _imageStack.InsertImage(firstImageBisectingFace, 0.0);
                        
                        // It is possible the ClientVolumeToServerVolumeTransform could change before the last (but not necessarily last downloaded) image is downloaded.
                        UpdateClientVolumeSpaceToServiceVolumeSpaceTranslation();
                    }
                    // True for the first image ever added, or for any image that lies beyond the
                    // current last one. A lone image therefore gets both a first and a last face.
                    if (!_lastImagePatientPosition.HasValue || imageStackPosition > distanceFromFirstPixelOfVolume(_lastImagePatientPosition.Value))
                    {
                        if (_lastImagePatientPosition != null)
                        {
                            // Remove the older bisecting face, leaving only the most recent
                            var duplicateImage = _imageStack.Where(i => ((IdentifiableMemoryRasterImage) i.Image).Id.Equals(_duplicateLastImageId) &&
                                                                        ((IdentifiableMemoryRasterImage) i.Image).Duplicate).Last();

                            // Last() throws if no duplicate with the recorded id is in the stack.
                            _imageStack.RemoveImage(duplicateImage.ZCoord);
                        }

                        // The id is recorded so the next extension of the volume can find and
                        // remove this face.
                        _duplicateLastImageId = image.Id;
                        var lastImageBisectingFace = new IdentifiableMemoryRasterImage(_duplicateLastImageId, true);
                        lastImageBisectingFace.SetBuffer(new GrayscalePixelFormat(2, false), 2 * image.PixelBuffer.Size.Width, new System.Drawing.Size(image.PixelBuffer.Size.Width, image.PixelBuffer.Size.Height), image.PixelBuffer.Pixels);

                        _lastImagePatientPosition = image.Position;

                        // We store the bottom raster image a second time with a further z offset to account for the fact
                        // that the bottom image position is not actually the end of the volume.
                        double imageOfSecondInsert = imageStackPosition - distanceFromFirstPixelOfVolume(_firstImagePatientPosition.Value) + (2 * _DuplicateImageOffset);
                        _imageStack.InsertImage(lastImageBisectingFace, imageOfSecondInsert);
                    }

                    // Real slices sit one offset above their stack position, so each lies strictly
                    // between its bisecting faces. Example: slices at 20, 21 and 22 voxels with
                    // the first at 20 go to z 0.001, 1.001 and 2.001, with the first face at 0.0
                    // and the last face at 2.002.
                    double disregardUnnamedBonesOffset = imageStackPosition - distanceFromFirstPixelOfVolume(_firstImagePatientPosition.Value) + _DuplicateImageOffset;

                    // Single() throws unless exactly one non-duplicate entry carries this id.
                    if (_loadedImageIds.Contains(image.Id))
                    {
                        // Remove any image (excluding the duplicate bisecting faces) with its image's Id (Robustness against other classes)
                        // Note that we cannot pass the imageStackPosition to _imageStack.InsertImage directly because if this is a preview image, it might have replaced
                        // an image we already downloaded that is wholly different (different frame of reference, differing slice thickness, etc.) - in that case
                        // we need to remove the image being replaced from the image stack and insert the new one at the appropriate z position.
                        var existingImageRecord = _imageStack.Where(i =>
                            ((IdentifiableMemoryRasterImage)i.Image).Id.Equals(image.Id) && !((IdentifiableMemoryRasterImage)i.Image).Duplicate).Single();

                        var existingImage = existingImageRecord.Image;
                        // The mismatch is only logged. The old entry is still replaced below.
                        if (existingImage.Dimensions != imageToStore.Dimensions)
                        {
                            // This can happen if a viewer requests an image preview to get the first 1/64 frame before downloading the remaining 63/64 of frames
                            // which is what happens if a download resumes after being interrupted.
                            _Log.WarnFormat("VolumeDataManager: Repeat Image has different Dimensions to previous version, {0}", image.Id);
                        }
                        else if (AreImagesIdentical(imageToStore, existingImage))
                        {
                            _Log.WarnFormat("VolumeDataManager: Duplicate Image received, {0}", image.Id);
                        }

                        // The old entry and its id are removed so the new raster can be inserted
                        // at the z derived for this image.
                        _imageStack.RemoveImage(existingImageRecord.ZCoord);
                        _loadedImageIds.Remove(image.Id);
                    }

                    _imageStack.InsertImage(imageToStore, disregardUnnamedBonesOffset);
                    _loadedImageIds.Add(image.Id);

                    // Bumping the cookie makes the ImageStackDownsizer getter rebuild, because its
                    // cache key no longer matches.
                    _state.VolumeDataCookie.Value++;
                    // Low-res previews are not counted, so analysis waits until full images
                    // replace them.
                    _state.ImagesLoaded.Value = _images.Values.Where(i => !i.IsLowResPreview).Count();

                    // Keeps the greatest compression by the comparer. On a tie the earlier value
                    // stays. The first value is taken as it is because the seed is null, and an
                    // empty collection gives null.
                    var worstImageCompression = _images.Values.Select(i => i.Compression).Aggregate<CompressionInfo?, CompressionInfo?>(null, (maxSoFar, compression) => maxSoFar != null && _CompressionInfoComparer.Compare(compression.Value, maxSoFar.Value) <= 0 ? maxSoFar : compression);
                    _state.WorstImageCompression.Value = worstImageCompression;
                    if (worstImageCompression != null)
                    {
                        _Log.DebugFormat("WorstImageCompression: {0}, {1}", _state.WorstImageCompression.Value.Value._hasLossyHistory, _state.WorstImageCompression.Value.Value._compressionRatio);                    
                    }

                    var dimensions = imageToStore.Dimensions;
                    if (dimensions.Width <= 3 || dimensions.Height <= 3)
                    {
                        // OK. This image is too small to contain a central region.
                    }
                    else
                    {
                        int bytesPerPixel = imageToStore.BytesPerPixel;
                        // Bounds of the central half in bytes. Example: width 512 with 2 bytes per
                        // pixel gives 256 to 768; height 512 with stride 1024 gives rows 128 to
                        // 384.
                        int startRight = dimensions.Width / 4 * bytesPerPixel;
                        int startLeft = startRight + dimensions.Width / 2 * bytesPerPixel;
                        int stride = imageToStore.Stride;
                        int startTop = dimensions.Height / 4 * stride;
                        int startBottom = startTop + dimensions.Height / 2 * stride;

                        // One pixel back in bytes, so each byte of a pixel is compared with the
                        // same byte of its left neighbour.
                        int uniformValue = bytesPerPixel;

                        bool uniform = true;
                        for (int heightOffset = startTop; uniform && heightOffset < startBottom; heightOffset += stride)
                        {
                            for (int widthOffset = startRight; uniform && widthOffset < startLeft; widthOffset += bytesPerPixel)
                            {
                                int currentIndex = heightOffset + widthOffset;
                                for (int pixelComponentIndex = 0; pixelComponentIndex < bytesPerPixel; pixelComponentIndex++)
                                {
                                    if (image.PixelBuffer.Pixels[currentIndex + pixelComponentIndex] != image.PixelBuffer.Pixels[currentIndex + pixelComponentIndex - uniformValue])
                                    {
                                        uniform = false;
                                        break;
                                    }
                                }
                            }
                        }

                        if (uniform)
                        {
                            _Log.WarnFormat("VolumeDataManager: Uniform Image Center, {0}", image.Id);
                        }
                    }
                }
                finally
                {
                    ImageStackLock.ExitWriteLock();
                }
            }
            finally
            {
                // Resume is in a finally block so every Suspend is matched, even when adding
                // fails.
                _gatedVolumeEvents.Resume();
            }
        }

        public void ClearImages()
        {
            try
            {
                // Don't allow windowing or analysis to accidentally access the volume while it's being cleared.
                _gatedVolumeEvents.Suspend();
                _volumeSegmentation.StopAnalysisAndClearAnalysisImageStack();

                ImageStackLock.EnterWriteLock();
                try
                {
                    _images.Clear();
                    _loadedImageIds.Clear();
                    _imageStack.Reset();
                    // The old stack is disposed and replaced rather than reused, so no stale
                    // rasters survive.
                    _imageStack.Dispose();
                    _imageStack = new ImageStack();
                    _imageStack.PaddingValue = ushort.MaxValue;

                    if (_downsizedImageStack.Value != null)
                    {
                        _downsizedImageStack.Value.Dispose();
                        // Resets to the same empty state as construction, so the next read
                        // rebuilds the downsizer.
                        _downsizedImageStack = new KeyValuePair<int, ImageStackDownsizer>(-1, null);
                    }

                    _firstImagePatientPosition = null;
                    _lastImagePatientPosition = null;
                    // Matches the identity used when no first image position is known.
                    _clientVolumeSpaceToServerVolumeSpace = Matrix44.Identity;

                    _state.ImagesLoaded.Value = 0;
                    _state.DataRange.Value = IntegerRange.Empty();
                    _state.OriginalPixelDataIsSigned.Value = false;
                    // The cookie is bumped so cached downsizers are seen as stale after clearing.
                    _state.VolumeDataCookie.Value++;
                }
                finally
                {
                    ImageStackLock.ExitWriteLock();
                }
            }
            finally
            {
                _gatedVolumeEvents.Resume();
            }
        }

        public Image ImageAtIndex(int index)
        {
            _imageStackLock.EnterReadLock();
            try
            {
                // Images are ordered by location along the normal, so an index counts from the
                // lowest location. An out-of-range index throws.
                return _images.Values[index];
            }
            finally
            {
                _imageStackLock.ExitReadLock();
            }
        }

        public ImageStack DownsizedImageStack(DownsizeLevel downsizeLevel)
        {
            // This is read before the switch, so every level, FullVolume included, throws when the
            // stack has no images and may rebuild the downsizer.
            var downsizer = ImageStackDownsizer;
            switch (downsizeLevel)
            {
                case DownsizeLevel.FullVolume:
                {
                    return ImageStack;
                }

                case DownsizeLevel.OneEighthVolume:
                {
                    // Reduction level 1 for one eighth of the volume. Null when no downsizer could
                    // be built.
                    return downsizer == null ? null : downsizer.GetImageStack(1);
                }

                case DownsizeLevel.OneSixtyFourthVolume:
                {
                    return downsizer == null ? null : downsizer.GetImageStack(2);
                }

                default:
                    throw new ArgumentOutOfRangeException("Unknown level: " + downsizeLevel);
            }
        }

        public void DisableVolumeAnalysisAndOverrideResult(Domain domain, BitVolume result)
        {
            _volumeSegmentation.DisableVolumeAnalysisAndOverrideResult(domain, result);
        }

        public void InitializeVolumeAnalysis(IEnumerable<Domain> domains)
        {
            _volumeSegmentation.StopAnalysisAndClearAnalysisImageStack();
            _volumeSegmentation.RequestDomains(domains);
            StartVolumeAnalysisIfAllImagesLoaded();
        }

        public void SetSegmentationThreadCount(int value)
        {
            _segmentationThreadCount = value;
        }

        public void SetDimmingInterval(Range dimmingInterval)
        {
            _volumeDimmingInterval = dimmingInterval;
            _rawDimmingInterval = null;
        }

        /// <summary>
        /// Note parametre value must already be appropriate for bones view (and on the service's end)
        /// </summary>
        /// <param name="anatomicalRegion"></param>
        public void SetBoneSegmentationAnatomicalRegion(AnatomicalRegion anatomicalRegion)
        {
            _anatomicalRegion = anatomicalRegion;
            StartVolumeAnalysisIfAllImagesLoaded();
        }

        public void AttemptToStartVolumeAnalysis(IEnumerable<Domain> domains)
        {
            _volumeSegmentation.RequestDomains(domains);
            StartVolumeAnalysisIfAllImagesLoaded();
        }

        private bool EnsureCompatibleSequenceImage(Image image)
        {
            if (_images.Count > 0)
            {
                // Images of different resolution are not currently supported.
                if (_images.Values[0].PixelBuffer.Size.Width != image.PixelBuffer.Size.Width ||
                    _images.Values[0].PixelBuffer.Size.Height != image.PixelBuffer.Size.Height ||
                    _images.Values[0].PixelBuffer.NumberOfChannels != image.PixelBuffer.NumberOfChannels ||
                    _images.Values[0].PixelBuffer.BytesPerChannel != image.PixelBuffer.BytesPerChannel ||
                    _images.Values[0].PixelBuffer.HasPixelPlanes != image.PixelBuffer.HasPixelPlanes ||
                    _images.Values[0].PixelBuffer.IsColour != image.PixelBuffer.IsColour ||
                    _images.Values[0].PixelSize != image.PixelSize)
                {
                    return false;
                }
            }
            return true;
        }

        private void UpdateClientVolumeSpaceToServiceVolumeSpaceTranslation()
        {
            if (_firstImagePatientPosition == null)
            {
                _clientVolumeSpaceToServerVolumeSpace = Matrix44.Identity;
                return;
            }

            double distanceBetweenFirstPixelInVolumeAndImage = (_firstImagePatientPosition.Value - Information.Origin).Magnitude() / Information.VoxelDimensionMM;

            // Subtract the doubled offset created by inserting the same image into the image stack twice, once slightly before and once slightly after.
            // This was necessary because no 'real' image in the model is the first or last image; they are slightly out and coplanar.
            _clientVolumeSpaceToServerVolumeSpace = Matrix44.Translate(new Vector3(0, 0, _DuplicateImageOffset - distanceBetweenFirstPixelInVolumeAndImage));
        }

        private void StartVolumeAnalysisIfAllImagesLoaded()
        {
            // Zero images to load is treated as unknown, so analysis never starts on an empty
            // expectation.
            if (_state.ImagesToLoad.Value != 0 && _state.ImagesToLoad.Value == _state.ImagesLoaded.Value)
            {
                try
                {
                    ImageStackLock.EnterReadLock();
                    // A region set through SetBoneSegmentationAnatomicalRegion takes priority over
                    // the one in the volume information.
                    _volumeSegmentation.AttemptToStartVolumeAnalysis(Information, State, ImageStack.Bounds, _images.Values, _segmentationThreadCount, _anatomicalRegion ?? Information.AnatomicalRegion);
                }
                finally
                {
                    ImageStackLock.ExitReadLock();
                }
            }
        }

        #region Accessors

        public IVolumeSegmentation Segmentation
        {
            get
            {
                return _volumeSegmentation;
            }
        }

        public VolumeInformation Information
        {
            get
            {
                if (_volumeInformation == null)
                {
                    throw new InvalidOperationException("Volume information has been queried before SetVolumeInformation has been invoked.");
                }
                return _volumeInformation;
            }
        }

        public VolumeServiceState State
        {
            get { return _state; }
        }

        public IEnumerable<ImageId> ImageIds
        {
            get
            {
                ImageStackLock.EnterReadLock();
                try
                {
                    return new ImmutableCollection<ImageId>(_images.Select(pair => pair.Value.Id));
                }
                finally
                {
                    ImageStackLock.ExitReadLock();
                }
            }

        }

        private ImageStackDownsizer ImageStackDownsizer
        {
            get
            {
                _imageStackLock.EnterReadLock();

                try
                {
                    if (ImageStack == null || ImageStack.NumberOfImages == 0)
                        throw new ArgumentException("ImageStack is null, or has zero images");

                    // The cached downsizer is keyed by the cookie, so any add or clear since it
                    // was built forces a rebuild.
                    lock (_downsizerLock)
                    if (!_downsizedImageStack.Key.Equals(_state.VolumeDataCookie.Value))
                    {
                        if (_downsizedImageStack.Value != null)
                        {
                            _downsizedImageStack.Value.Dispose();
                        }
                        else
                        {
                            // VR resources are registered only when no downsizer exists yet; a
                            // rebuild reuses the earlier registration.
                            _resourcesStatusManager.AddVRResources(2);
                        }

                        ResourcesStatus resourcesLevel = _resourcesStatusManager.RecalculateMemoryRequirement();
                        // When VR resources are not available, the empty pair is kept and the
                        // reduced levels return null.
                        if ((resourcesLevel & ResourcesStatus.VRAvailable) == ResourcesStatus.VRAvailable)
                        {
                            _downsizedImageStack = new KeyValuePair<int, ImageStackDownsizer>(_state.VolumeDataCookie.Value,
                                                                                              new ImageStackDownsizer(ImageStack, 2));
                        }
                        else 
                        {
                            _downsizedImageStack = _emptyDownsizeStack;
                        }
                    }

                    return _downsizedImageStack.Value;
                }
                finally
                {
                    _imageStackLock.ExitReadLock();
                }
            }
        }

        public ImageStack ImageStack
        {
            get { return _imageStack; }
        }

        public Matrix44 ClientVolumeToServerVolumeTransform
        {
            get { return _clientVolumeSpaceToServerVolumeSpace; }
        }

        public System.Threading.ReaderWriterLockSlim ImageStackLock
        {
            get { return _imageStackLock; }
        }

        public static long GatedEventsInterval
        {
            get { return _GatedEventsIntervalInMilliseconds; }
            set { _GatedEventsIntervalInMilliseconds = value; }
        }

        public Range DimmingInterval
        {
            get
            {
                if (!_rawDimmingInterval.HasValue)
                {
                    // Computed on first read and then kept, so the signedness and rescale values
                    // at that moment decide the stored range.
                    var adjusted = RescaleSlopeAndInterceptHelpers.AdjustedRescaleSlopeAndIntercept(
                        State.OriginalPixelDataIsSigned.Value,
                        Information.RescaleSlopeAndIntercept);

                    int dimmingIntervalMinimum = (int) DataHelpers.VolumeUnitsValueToStoredValue(_volumeDimmingInterval.Minimum, adjusted.Slope, adjusted.Intercept);
                    int dimmingIntervalMaximum = (int) DataHelpers.VolumeUnitsValueToStoredValue(_volumeDimmingInterval.Maximum, adjusted.Slope, adjusted.Intercept);
                    _rawDimmingInterval = new Range(dimmingIntervalMinimum, dimmingIntervalMaximum);
                }

                return _rawDimmingInterval.Value;
            }
        }

        public uint[] Histogram
        {
            get { return _histogram; }
        }

        #endregion

        #region Members
        private class IdentifiableMemoryRasterImage : MemoryRasterImage
        {
            public IdentifiableMemoryRasterImage(ImageId id, bool duplicate)
            {
                if (id == null)
                    throw new ArgumentNullException("id");
                _id = id;
                _duplicate = duplicate;
            }

            public ImageId Id
            {
                get { return _id; }
            }

            public bool Duplicate
            {
                get { return _duplicate; }
            }

            private readonly ImageId _id;
            private readonly bool _duplicate;
        }

        private static readonly ILog _Log = LogManager.GetLogger(typeof(VolumeDataManager));
        private static readonly IComparer<CompressionInfo> _CompressionInfoComparer = new CompressionInfoComparer();

        /// <summary>
        /// Positions are in voxel units, so with a one-voxel spacing the faces and slices stay a
        /// thousandth of the spacing apart.
        /// </summary>
        private static double _DuplicateImageOffset = 0.001; // Must be much smaller than the spacing between images.
        private VolumeServiceState _state = new VolumeServiceState();
        private IResourcesStatusManager _resourcesStatusManager;
        /// <summary>
        /// SupportsRecursion lets a thread that already holds the lock enter it again, for example
        /// through a property that takes a read lock.
        /// </summary>
        private ReaderWriterLockSlim _imageStackLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private int _segmentationThreadCount;
        private AnatomicalRegion? _anatomicalRegion;
        private SortedList<double, Image> _images = new SortedList<double, Image>();
        private ImageStack _imageStack = new ImageStack();
        private HashSet<ImageId> _loadedImageIds = new HashSet<ImageId>();
        private Range _volumeDimmingInterval;
        private Range? _rawDimmingInterval;
        /// <summary>
        /// One bin for each 16-bit value.
        /// </summary>
        private uint[] _histogram = new uint[65536];
        private GatedVolumeEvents _gatedVolumeEvents;

        private Matrix44 _clientVolumeSpaceToServerVolumeSpace = Matrix44.Identity;
        private readonly IVolumeSegmentation _volumeSegmentation;

        private KeyValuePair<int, ImageStackDownsizer> _downsizedImageStack;
        private readonly KeyValuePair<int, ImageStackDownsizer> _emptyDownsizeStack = new KeyValuePair<int, ImageStackDownsizer>(-1, null);
        private readonly object _downsizerLock = new object();

        private static long _GatedEventsIntervalInMilliseconds = 500; // milliseconds
        private Vector3? _firstImagePatientPosition;
        private Vector3? _lastImagePatientPosition;
        private ImageId _duplicateLastImageId;
        private VolumeInformation _volumeInformation;

        private bool _disposed;
        #endregion

        #region IDisposable Implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call releases anything, so further calls and the finalizer do
            // nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    _volumeSegmentation.Dispose();
                    _gatedVolumeEvents.Dispose();
                    _gatedVolumeEvents = null;
                    
                    // The write lock waits for readers to leave before the stacks they use are
                    // disposed.
                    _imageStackLock.EnterWriteLock();
                    try
                    {
                        if (_imageStack != null)
                        {
                            _imageStack.Dispose();
                            _imageStack = null;
                        }
                        if (_downsizedImageStack.Value != null)
                        {
                            _downsizedImageStack.Value.Dispose();
                            _downsizedImageStack = new KeyValuePair<int, ImageStackDownsizer>(-1, null);
                        }
                    }
                    finally
                    {
                        _imageStackLock.ExitWriteLock();
                    }
 
                    // The lock is disposed after it has been exited, since disposing a held lock
                    // throws.
                    if (_imageStackLock != null)
                    {
                        _imageStackLock.Dispose();
                        _imageStackLock = null;
                    }

                    _resourcesStatusManager = null;
                }
            }
            _disposed = true;
        }
        #endregion
    }
}
