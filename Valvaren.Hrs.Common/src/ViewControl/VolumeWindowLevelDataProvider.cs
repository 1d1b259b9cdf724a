/*
 * Supplies window/level data for a loaded volume by reading cached states and passing histogram
 * and estimation work to a pixel-data query service. The range properties read invalidating states
 * through TryGetValue. When a value cannot be obtained, they report an InvalidOperationException
 * through the view control error object and return a default pair. The histogram call goes through
 * the same error wrapper with an empty array as its fallback. The constructor checks every
 * injected dependency for null and keeps each one in a read-only field.
 */
#region Using Directives

using System;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.ViewControl;

#endregion

namespace Valvaren.Hrs.Common.ViewControl
{
    /// <summary>
    ///   Utilitiy class to provide window/level data values to IWindowLevelDataProvider consumers.
    /// </summary>
    public class VolumeWindowLevelDataProvider : IWindowLevelDataProvider
    {
        #region Constructors

        public VolumeWindowLevelDataProvider(
            ViewControlError viewControlError,
            IQueryImagePixelData volumeServices,
            IReadOnlyState<int> imagesLoaded,
            IReadOnlyState<bool> volumeMayBeIncomplete,
            IInvalidatingReadOnlyState<IntegerRange> dataRange,
            IInvalidatingReadOnlyState<bool> originalPixelDataIsSigned,
            IInvalidatingReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept)
        {
            PreconditionHelper.CheckNotNull(viewControlError, "viewControlError");
            PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
            PreconditionHelper.CheckNotNull(imagesLoaded, "imagesLoaded");
            PreconditionHelper.CheckNotNull(volumeMayBeIncomplete, "volumeMayBeIncomplete");
            PreconditionHelper.CheckNotNull(dataRange, "dataRange");
            PreconditionHelper.CheckNotNull(originalPixelDataIsSigned, "originalPixelDataIsSigned");
            PreconditionHelper.CheckNotNull(rescaleSlopeAndIntercept, "rescaleSlopeAndIntercept");

            _viewControlError = viewControlError;
            _volumeServices = volumeServices;
            _imagesLoaded = imagesLoaded;
            _dataRange = dataRange;
            _originalPixelDataIsSigned = originalPixelDataIsSigned;
            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            _volumeMayBeIncomplete = volumeMayBeIncomplete;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///    Determines whether this instance can return values for the EstimateWindowLevel method calls.
        /// </summary>
        public bool WindowLevelEstimateAvailable
        {
            // An estimate is offered once at least one image has loaded; a count of zero or less
            // means none.
            get { return _imagesLoaded.Value > 0; }
        }

        /// <summary>
        ///   The range of values effectivly present in the image data.
        /// </summary>
        public Pair<int> UsedRange
        {
            get
            {
                IntegerRange integerRange;
                bool originalPixelDataIsSigned;

                // Both the data range and the signedness must resolve; the || short-circuits, so
                // signedness is not read when the range is unavailable.
                if (!_dataRange.TryGetValue(out integerRange) ||
                    !_originalPixelDataIsSigned.TryGetValue(out originalPixelDataIsSigned))
                {
                    // The failure goes to the error handler and, if that returns, a default Pair
                    // is returned in place of a range.
                    LogExceptionAndPushViewIntoErrorState(new InvalidOperationException("Unable to derive used image data range."));
                    return new Pair<int>();
                }

                // DataRangeHelpers combines the raw integer range with signedness to produce the
                // used pair.
                return DataRangeHelpers.UsedRange(integerRange, originalPixelDataIsSigned);
            }
        }

        /// <summary>
        ///   The range of values which should actually be the discrete range of all values of defined bit depth.
        ///   For example, full signed range for 10-bit BitDepth might be -512 to 511. 
        /// </summary>
        public Pair<int> WholeRange
        {
            get
            {
                bool isOriginalPixelDataSigned;
                if (!_originalPixelDataIsSigned.TryGetValue(out isOriginalPixelDataSigned))
                {
                    LogExceptionAndPushViewIntoErrorState(new InvalidOperationException("Unable to derive available image data range."));
                    return new Pair<int>();
                }

                // Only signedness is needed here; the whole range does not depend on the cached
                // data range.
                return DataRangeHelpers.WholeRange(isOriginalPixelDataSigned);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///   Returns a histogram of the volume based on the specified interval.
        /// </summary>
        public uint[] ComputeVolumeHistogram(int interval, bool useWholeRange)
        {
            // The empty array is the fallback handed to the error wrapper for when the service
            // call fails with a non-critical exception.
            return _viewControlError.LogAndCatchNonCriticalExceptions(() => _volumeServices.ComputeVolumeHistogram(interval, useWholeRange), new uint[0]);
        }

        /// <summary>
        ///   Returns the estimated Window/Level values for the loaded volume.
        /// </summary>
        public WindowLevel EstimateWindowLevel()
        {
            RescaleSlopeAndIntercept rescaleSlopeAndIntercept;

            // Slope and intercept must resolve first; otherwise the failure is reported and
            // default(WindowLevel) is returned without calling the service.
            if (!_rescaleSlopeAndIntercept.TryGetValue(out rescaleSlopeAndIntercept))
            {
                _viewControlError.LogAndCatchNonCriticalExceptions(() => {throw new InvalidOperationException("Unable to derive rescale slope and intercept for window level estimation.");});
                return default(WindowLevel);
            }
            return _volumeServices.EstimateWindowLevel(_rescaleSlopeAndIntercept.Value);
        }

        public bool IsVolumeLoaded()
        {
            // Loaded here means the volume is no longer flagged as possibly incomplete; the
            // loaded-image count is not consulted.
            return !_volumeMayBeIncomplete.Value;
        }
        #endregion

       #region Private Methods
        
       /// <summary>
       /// Throws the exception inside the wrapper's lambda, so it takes the same logging and error
       /// path as failures from service calls.
       /// </summary>
       protected void LogExceptionAndPushViewIntoErrorState(Exception exception)
        {
            _viewControlError.LogAndCatchNonCriticalExceptions(() => { throw exception; });
        }
       
       #endregion

        #region Fields

        private readonly ViewControlError _viewControlError;
        private readonly IQueryImagePixelData _volumeServices;
        private readonly IReadOnlyState<bool> _volumeMayBeIncomplete;
        /// <summary>
        /// Invalidating states are read with TryGetValue because a value may be unavailable;
        /// _imagesLoaded and _volumeMayBeIncomplete are read directly through Value.
        /// </summary>
        private readonly IInvalidatingReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;
        private readonly IReadOnlyState<int> _imagesLoaded;
        private readonly IInvalidatingReadOnlyState<IntegerRange> _dataRange;
        private readonly IInvalidatingReadOnlyState<bool> _originalPixelDataIsSigned;

        #endregion
    }
}
