using System;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// The common state associated with the Volume Service.
    /// </summary>
    public class VolumeServiceState : VolumeServiceStateBase
    {
        /// <summary>
        /// the read/write state holding for ImagesToLoad
        /// </summary>
        private IReadWriteState<Int32> _imagesToLoad;

        /// <summary>
        /// the read/write state holding for ImagesLoaded
        /// </summary>
        private IReadWriteState<Int32> _imagesLoaded;

        /// <summary>
        /// the read/write state holding the VolumeDataCookie
        /// </summary>
        private IReadWriteState<Int32> _volumeDataCookie;

        /// <summary>
        /// the read/write state holding the DataRange
        /// </summary>
        private IReadWriteState<IntegerRange> _dataRange;

        private IReadWriteState<bool> _originalPixelDataIsSigned;

        /// <summary>
        /// Requirements for a volume service to run
        /// </summary>
        private IReadWriteState<ResourcesStatus> _resourcesAvailableForVolume;

        /// <summary>
        /// The lowest quality from the images in this series
        /// </summary>
        private IReadWriteState<CompressionInfo?> _worstImageCompression;

        /// <summary>
        /// constructor for VolumeServiceState
        /// </summary>
        public VolumeServiceState()
        {
            //Imagestoload
            _imagesToLoad = new ThreadSafeReadWriteState<Int32>();
            // Each holder is registered so a change to it raises a notification under its own
            // method id; a holder added here without this call changes silently.
            NotifyWhenStateChanges(VolumeLoadingStateMethodIds.ImagesToLoad, _imagesToLoad);

            //Images loaded
            _imagesLoaded = new ThreadSafeReadWriteState<Int32>();
            NotifyWhenStateChanges(VolumeLoadingStateMethodIds.ImagesLoaded, _imagesLoaded);

            //Index of particular image dataset change
            _volumeDataCookie = new ThreadSafeReadWriteState<Int32>();
            NotifyWhenStateChanges(VolumeLoadingStateMethodIds.VolumeDataCookie, _volumeDataCookie);

            //Reset the DataRange State
            _dataRange = new ThreadSafeReadWriteState<IntegerRange>(IntegerRange.Empty());
            // Starts as an empty range rather than the type's default, so readers see "no data"
            // until a real range is set.
            NotifyWhenStateChanges(VolumeLoadingStateMethodIds.DataRange, _dataRange);

            _originalPixelDataIsSigned = new ThreadSafeReadWriteState<bool>();
            NotifyWhenStateChanges(VolumeLoadingStateMethodIds.OriginalPixelDataIsSigned, _originalPixelDataIsSigned);

            // Starts as all available; only a later set reports missing resources.
            _resourcesAvailableForVolume = new ThreadSafeReadWriteState<ResourcesStatus>(ResourcesStatus.AllAvailable);
            // This one is keyed under VolumeServiceStateMethodIds, while the others use
            // VolumeLoadingStateMethodIds.
            NotifyWhenStateChanges(VolumeServiceStateMethodIds.ResourcesAvailableForVolume, _resourcesAvailableForVolume);

            // Starts as null, meaning no compression info has been recorded yet.
            _worstImageCompression = new ThreadSafeReadWriteState<CompressionInfo?>();
            NotifyWhenStateChanges(VolumeLoadingStateMethodIds.WorstImageCompression, _worstImageCompression );
        }

        /// <summary>
        /// The state holder used to hold the value of images to load
        /// </summary>
        public IReadWriteState<Int32> ImagesToLoad
        {
            get { return _imagesToLoad; }
        }

        /// <summary>
        /// The state holder used to hold the value of images loaded
        /// </summary>
        public IReadWriteState<Int32> ImagesLoaded
        {
            get { return _imagesLoaded; }
        }

        /// <summary>
        /// The state holder used to hold the volume data cookie
        /// </summary>
        public IReadWriteState<Int32> VolumeDataCookie
        {
            get { return _volumeDataCookie; }
        }

        /// <summary>
        /// The state holder used to hold the value of data range
        /// </summary>
        public IReadWriteState<IntegerRange> DataRange
        {
            get { return _dataRange; }
        }

        public IReadWriteState<bool> OriginalPixelDataIsSigned
        {
            get { return _originalPixelDataIsSigned; }
        }

        public IReadWriteState<ResourcesStatus> ResourcesAvailableForVolume
        {
            get
            {
                return _resourcesAvailableForVolume;
            }
        }

        public IReadWriteState<CompressionInfo?> WorstImageCompression
        {
            get { return _worstImageCompression; }
        }
    }
}
