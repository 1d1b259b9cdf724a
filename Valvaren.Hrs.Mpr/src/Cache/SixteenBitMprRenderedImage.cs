using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.ServiceModel;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Logging;
using PixelDataLength = System.UInt16;

namespace Valvaren.Hrs.Mpr.Cache
{
    // Could not use CachedValueRenderedImage here because IAborter is not a value
    /// <summary>
    /// State object that represents an MPR rendered image and achives a specific amount of asynchrony in requesting this image.
    /// </summary>
    public class SixteenBitMprRenderedImage : VolumeServiceRenderedImage<PixelDataLength, IAbortableRenderMprClient, IRenderMprClient>
    {
        #region State Objects

        private readonly IReadOnlyState<IntegerSize2> _dimensionsInPixels;
        private readonly IReadOnlyState<ProjectionMode> _projectionMode;
        private readonly IReadOnlyState<VolumeProperties> _volumeProperties;
        private readonly IReadOnlyState<Matrix44> _volumeToViewTransform;
        private readonly IMultiResolutionReadOnlyState<SlabSampling> _slabSampling;
        private readonly IReadOnlyState<int> _volumeDataCookie;
        private readonly IReadOnlyState<bool> _firstTime;

        #endregion

        #region Constructors

        /// <summary>
        ///  Creates a state object that receives an Abortable render MPR client and performs rendering on a particular HRP volume.
        /// </summary>
        /// <param name="volumeServices">The client used to generate a reference to a RenderMpr object over the network</param>
        /// <param name="dimensionsInPixels">The dimensions of the image to be rendered</param>
        /// <param name="projectionMode">The projection mode to use</param>
        /// <param name="volumeProperties">The volume to render</param>
        /// <param name="volumeToViewTransform">The transform from HRP volume space to view space</param>
        /// <param name="slabSampling">The parameters for slab sampling</param>
        /// <param name="volumeDataCookie">A changing value used to invalidate the cache when volume data is reloaded</param>
        /// <param name="firstTime">First time indicator.</param>
        /// <exception cref="EndpointNotFoundException">Service endpoint could not be contacted</exception>
        /// <exception cref="CommunicationObjectFaultedException">Other proxy failure</exception>
        /// <exception cref="CommunicationException">The connection to the service channel is lost</exception>
        public SixteenBitMprRenderedImage(IAbortableRenderMprClient volumeServices, IReadOnlyState<IntegerSize2> dimensionsInPixels, IReadOnlyState<ProjectionMode> projectionMode, IReadOnlyState<VolumeProperties> volumeProperties, IReadOnlyState<Matrix44> volumeToViewTransform, IMultiResolutionReadOnlyState<SlabSampling> slabSampling, IReadOnlyState<int> volumeDataCookie, IReadOnlyState<bool> firstTime)
            : base(volumeServices, dimensionsInPixels, UpdateType.ValidAtExactResolutionOrHigher, Resolution.Full, Resolution.Minimum)
        {
            if (dimensionsInPixels == null)
            {
                throw new System.ArgumentNullException("dimensionsInPixels");
            }

            if (projectionMode == null)
            {
                throw new System.ArgumentNullException("projectionMode");
            }

            if (volumeProperties == null)
            {
                throw new System.ArgumentNullException("volumeProperties");
            }

            if (volumeToViewTransform == null)
            {
                throw new System.ArgumentNullException("volumeToViewTransform");
            }

            if (slabSampling == null)
            {
                throw new System.ArgumentNullException("slabSampling");
            }

            if (volumeDataCookie == null)
            {
                throw new System.ArgumentNullException("volumeDataCookie");
            }

            if (firstTime == null)
            {
                throw new System.ArgumentNullException("firstTime");
            }

            // Initialize member variables
            _dimensionsInPixels = dimensionsInPixels;
            _projectionMode = projectionMode;
            _volumeProperties = volumeProperties;
            _volumeToViewTransform = volumeToViewTransform;
            _slabSampling = slabSampling;
            _volumeDataCookie = volumeDataCookie;
            _firstTime = firstTime;

            AcceptInput("DimensionsInPixels", _dimensionsInPixels);
            AcceptInput("ProjectionMode", _projectionMode);
            AcceptInput("VolumeProperties", _volumeProperties);
            AcceptInput("VolumeToViewTransform", _volumeToViewTransform);
            AcceptInput("SlabSampling", _slabSampling);
            AcceptInput("VolumeDataCookie", _volumeDataCookie);
            AcceptInput("FirstTime", _firstTime);
        }
        #endregion

        /// <summary>
        /// Translates any medium request into full resolution, 
        /// since we want medium resolution to be exactly what
        /// full resolution is.
        /// </summary>
        /// <param name="requestedResolution">The resolution requested by the input state object.</param>
        /// <returns>Overriden to translate medium to full.</returns>
        protected override Resolution TranslateUpdateResolution(Resolution requestedResolution)
        {
            // Medium is mapped to Full before the base class sees it, so a Medium request renders
            // at full resolution.
            if (requestedResolution == Resolution.Medium)
            {
                requestedResolution = Resolution.Full;
            }

            return base.TranslateUpdateResolution(requestedResolution);
        }

        #region Methods

        #region Override VolumeServicesImage<IAbortableRenderMprClient>

        /// <summary>
        /// Render the image and store it into the cache
        /// </summary>
        /// <param name="volumeServices">Object to communicate with the volume services server</param>
        /// <param name="aborter">Object to control aborting the image upload</param>
        /// <param name="resolution">The resolution to render the image at</param>
        /// <returns>Is the computation still valid</returns>
        protected override StatusCode RenderImageAndStoreInObjectPool(IAbortableRenderMprClient volumeServices, IAborter aborter, Resolution resolution)
        {
            StatusCode status = StatusCode.Success;
            using (SafelyAbortableRenderMpr safelyAbortableRenderMpr = new SafelyAbortableRenderMpr(aborter, volumeServices))
            {
                using (var timer = new AutoTimedEvent(Framework.Dictionary.TimedEventIds.RenderMpr))
                {
                    IBuffer<PixelDataLength> renderedMpr = null;
                    try
                    {
                        IntegerSize2 dimensionsInPixels = _dimensionsInPixels.Value;

                        // check to see if invalid states are true
                        // I will not be able to render my image so lets bail
                        if (_firstTime.Value || dimensionsInPixels.IsEmpty)
                        {
                            status = StatusCode.Failed;
                        }
                        else
                        {
                            // Slab sampling depends on resolution, so lower resolutions can use
                            // different sample counts than full ones.
                            var slabSampling = _slabSampling.GetValueForResolution(resolution);

                            // Do the actual request
                            try
                            {
                                renderedMpr = safelyAbortableRenderMpr.RenderMpr(dimensionsInPixels.Width, dimensionsInPixels.Height, _volumeToViewTransform.Value, _projectionMode.Value, slabSampling.SampleCount, slabSampling.SampleSpacingVoxels);
                                status = StatusCode.Success;
                            }
                            catch (FaultException<VolumeServiceCallAbortedFault>)
                            {
                                status = StatusCode.Aborted;
                            }
                        }

                        // Let our superclass store it in the object pool
                        // Note that storage in the object pool is a critical section so superclass will do what's needed to protect storage
                        // In other words we don't worry about locking here
                        // If rendering was not successful there should be a null data buffer so UpdateValue should know what to do
                        UpdateObjectPool(renderedMpr, resolution);
                    }
                    finally
                    {
                        // The buffer is always disposed here after UpdateObjectPool returns, even
                        // when an exception is thrown.
                        if (renderedMpr != null)
                        {
                            renderedMpr.Dispose();
                        }
                    }
                }
            }

            return status;
        }
#endregion
        #endregion
    }
}
