using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Diagnostics;
using System.ServiceModel;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Dictionary;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.VR.Cache
{
  /// <summary>
  /// State within rendering for the rendered image for surface volume rendering (SVR)
  /// </summary>
  public class SvrRenderedImage : VolumeServiceRenderedImage<uint, IAbortableRenderVrClient, IRenderVrClient>
  {
    /// <summary>
    /// Inner class that implements aborting rendering, repeatedly calling the service in volumeServices containing the dllServices
    /// </summary>
    private class SafelyAbortableRenderVr : SafelyAbortableVolumeRenderingServiceBase,
        IAbortableRenderVrClient
    {
      /// <summary>
      /// To be able to access the wrapped service
      /// </summary>
      private readonly IAbortableRenderVrClient _volumeServices;

      /// <summary>
      /// Class constructor
      /// </summary>
      /// <param name="aborter">An external aborter, canceling calls to the service if triggered</param>
      /// <param name="volumeServices">The IVolumeServices instance containing the multi purpose DLL service channel</param>
      public SafelyAbortableRenderVr(IAborter aborter, IAbortableRenderVrClient volumeServices) 
        : base(aborter, volumeServices)
      {
        // Keeps a typed reference so RenderVR can reach the service method directly; a null
        // service fails here.
        _volumeServices = PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
      }

      /// <summary>
      /// Wrapper function for the service over the same-named function in the IRenderVr interface,
      /// adding support for aborting (explanation for parameters can be found there)
      /// </summary>
      public IBuffer<uint> RenderVR(int width, int height, Matrix44 volumeToViewTransform,
          Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform,
          Range imageDataValueRange, Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
          DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, bool doInvertedBodySegmentation, 
          bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity,
          ImmutableCollection<UserSculptAction> sculptDomain)
      {
        // The call is wrapped as a delegate so ResetAndRender controls execution under the
        // aborter; all arguments are forwarded unchanged.
        return ResetAndRender(() => _volumeServices.RenderVR(width, height, volumeToViewTransform, patientToVolumeTransform,
              intensityTransform, imageDataValueRange, volumeBoundsInVolumeSpace, clippedVolumeBoundsInVolumeSpace,
              downsizeLevel, superSampling, doInvertedBodySegmentation, doBoneSegmentation,
              showBodyDomainOnly, boneDomainOpacity, sculptDomain));
      }
    }

    /// <summary>
    /// To estimate the full resolution time
    /// </summary>
    private readonly Stopwatch _stopwatch = new Stopwatch();

    /// <summary>
    /// To store a history of the full resolution rendering time
    /// </summary>
    private readonly OutlierStatistics _fullResolutionTimings = new OutlierStatistics(3, 20000d);

    /// <summary>
    /// Describes the intensity transform that is currently used to visualize the volume
    /// </summary>
    private readonly IReadOnlyState<IntensityTransform> _intensityTransform;

    /// <summary>
    /// The value range inside the image data
    /// </summary>
    private readonly IInvalidatingReadOnlyState<Range> _imageDataValueRange;

    /// <summary>
    /// State within camera properties describing the point of view for the camera
    /// </summary>
    private readonly IMultiResolutionReadOnlyState<DownsizeLevel> _downsizeLevel;

    /// <summary>
    /// Setting the super sampling level means that each pixel is rendered that many times slightly offset
    /// from one another to simply sample further multiple times against load. That increases the quality,
    /// particularly in highly magnified views.
    /// </summary>
    private readonly IMultiResolutionReadOnlyState<SuperSamplingLevel> _superSamplingLevel;

    /// <summary>
    /// The image size for rendering, in pixels
    /// </summary>
    private readonly IReadOnlyState<IntegerSize2> _dimensionsInPixels;

    /// <summary>
    /// The volume properties to render
    /// </summary>
    private readonly IReadOnlyState<VolumeProperties> _volumeProperties;

    /// <summary>
    /// Cookie that represents the volume data, and is changed whenever there are changes to it
    /// </summary>
    private readonly IReadOnlyState<int> _volumeDataCookie;

    /// <summary>
    /// The aggregated mode depends on whether the preset and any other classification requires the bones
    /// </summary>
    private readonly IReadOnlyState<bool> _boneDomainAvailableAndRequiredByPreset;

    /// <summary>
    /// The aggregated mode depends on whether the preset, the sculpting and other classifications
    /// require the inverted body
    /// </summary>
    private readonly IReadOnlyState<bool> _invertedBodyDomainAvailableAndRequired;

    /// <summary>
    /// Transform between volume space and view space, belonging to the volume specified in <see cref="_volumeDataCookie"/>
    /// </summary>
    private readonly IReadOnlyState<Matrix44> _volumeToViewTransform;
    
    /// <summary>
    /// The part of the volume to actually show, the bounding box of the clipping
    /// </summary>
    private readonly IReadOnlyState<Bounds3> _clippedVolumeBounds;
    
    /// <summary>
    /// Global switch of rendering
    /// </summary>
    private readonly IReadOnlyState<bool> _disableRendering;

    #region Additional state for VR rendering with unused results

    /// <summary>
    /// Inverted body classification and voxel segmentation
    /// </summary>
    private readonly IReadOnlyState<bool> _doInvertedBodySegmentation;

    /// <summary>
    /// Bone classification and voxel segmentation
    /// </summary>
    private readonly IReadOnlyState<bool> _doBoneSegmentation;

    /// <summary>
    /// Mode to only show the body domain
    /// </summary>
    private readonly IReadOnlyState<bool> _showBodyDomainOnly;

    /// <summary>
    /// Weight associated with the bone filter
    /// </summary>
    private readonly IReadOnlyState<double> _boneDomainOpacity;

    /// <summary>
    /// The list of user sculpting actions
    /// </summary>
    private readonly IReadOnlyState<ImmutableCollection<UserSculptAction>> _sculptDomain;

    #endregion

    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="volumeServices">Wrapper for rendering services</param>
    /// <param name="volumeProperties">Describes volume space, patient space and transformation in-between</param>
    /// <param name="volumeToViewTransform">Transformation between volume and view space</param>
    /// <param name="volumeDataCookie">Volume cookie</param>
    /// <param name="boneDomainAvailableAndRequiredByPreset">Indicates whether the preset and other classification require the bone</param>
    /// <param name="invertedBodyDomainAvailableAndRequired">Indicates whether the preset, the sculpting and other classification filters require the inverted body</param>
    /// <param name="disableRendering">Global rendering switch</param>
    /// <param name="dimensionsInPixels">Output image size</param>
    /// <param name="intensityTransform">Describes the intensity transform that is currently used to visualize the volume</param>
    /// <param name="imageDataValueRange">The value range inside the image volume data</param>
    /// <param name="clippedVolumeBounds">The bounding box of the volume after clipping</param>
    /// <param name="downsizeLevel">Resolution determination by tracking</param>
    /// <param name="superSamplingLevel">Super-sampling determination by tracking</param>
    /// <param name="doInvertedBodySegmentation">Inverted body classification and voxel segmentation</param>
    /// <param name="doBoneSegmentation">Bone classification and voxel segmentation</param>
    /// <param name="showBodyDomainOnly">Mode to only show the body domain</param>
    /// <param name="boneDomainOpacity">Opacity weight associated with the bone filter</param>
    /// <param name="sculptDomain">Collection of user sculpt actions valid for sculpting rendering</param>
    public SvrRenderedImage(IAbortableRenderVrClient volumeServices, IReadOnlyState<VolumeProperties> volumeProperties,
        IReadOnlyState<Matrix44> volumeToViewTransform, 
#pragma warning disable 612,618 // Obsolete due to interface definition
        IReadOnlyState<int> volumeDataCookie,
#pragma warning restore 612,618
        IReadOnlyState<bool> boneDomainAvailableAndRequiredByPreset, IReadOnlyState<bool> invertedBodyDomainAvailableAndRequired, 
        IReadOnlyState<bool> disableRendering, IReadOnlyState<IntegerSize2> dimensionsInPixels,
        IReadOnlyState<IntensityTransform> intensityTransform, IInvalidatingReadOnlyState<Range> imageDataValueRange,
        IReadOnlyState<Bounds3> clippedVolumeBounds, IMultiResolutionReadOnlyState<DownsizeLevel> downsizeLevel,
        IMultiResolutionReadOnlyState<SuperSamplingLevel> superSamplingLevel, IReadOnlyState<bool> doInvertedBodySegmentation,
      IReadOnlyState<bool> doBoneSegmentation, IReadOnlyState<bool> showBodyDomainOnly, 
      IReadOnlyState<double> boneDomainOpacity, IReadOnlyState<ImmutableCollection<UserSculptAction>> sculptDomain)
      : base(volumeServices, dimensionsInPixels, UpdateType.ValidAtExactResolutionOrHigher, Resolution.Full,
        Resolution.Medium, Resolution.Minimum)
    {
      PreconditionHelper.CheckNotNull(volumeProperties, "volumeProperties");
      PreconditionHelper.CheckNotNull(volumeToViewTransform, "volumeToViewTransform");
      PreconditionHelper.CheckNotNull(volumeDataCookie, "volumeDataCookie");
      PreconditionHelper.CheckNotNull(boneDomainAvailableAndRequiredByPreset, "boneDomainAvailableAndRequiredByPreset");
      PreconditionHelper.CheckNotNull(invertedBodyDomainAvailableAndRequired, "invertedBodyDomainAvailableAndRequired");
      PreconditionHelper.CheckNotNull(disableRendering, "disableRendering");
      PreconditionHelper.CheckNotNull(dimensionsInPixels, "dimensionsInPixels");
      PreconditionHelper.CheckNotNull(intensityTransform, "intensityTransform");
      PreconditionHelper.CheckNotNull(imageDataValueRange, "imageDataValueRange");
      PreconditionHelper.CheckNotNull(clippedVolumeBounds, "clippedVolumeBounds");
      PreconditionHelper.CheckNotNull(downsizeLevel, "downsizeLevel");
      PreconditionHelper.CheckNotNull(superSamplingLevel, "superSamplingLevel");
      PreconditionHelper.CheckNotNull(doInvertedBodySegmentation, "doInvertedBodySegmentation");
      PreconditionHelper.CheckNotNull(doBoneSegmentation, "doBoneSegmentation");
      PreconditionHelper.CheckNotNull(showBodyDomainOnly, "showBodyDomainOnly");
      PreconditionHelper.CheckNotNull(boneDomainOpacity, "boneDomainOpacity");
      PreconditionHelper.CheckNotNull(sculptDomain, "sculptDomain");

      _volumeProperties = volumeProperties;
      _volumeToViewTransform = volumeToViewTransform;
      _volumeDataCookie = volumeDataCookie;
      _boneDomainAvailableAndRequiredByPreset = boneDomainAvailableAndRequiredByPreset;
      _invertedBodyDomainAvailableAndRequired = invertedBodyDomainAvailableAndRequired;
      _disableRendering = disableRendering;
      _dimensionsInPixels = dimensionsInPixels;
      _intensityTransform = intensityTransform;
      _imageDataValueRange = imageDataValueRange;
      _clippedVolumeBounds = clippedVolumeBounds;
      _downsizeLevel = downsizeLevel;
      _superSamplingLevel = superSamplingLevel;
      _doInvertedBodySegmentation = doInvertedBodySegmentation;
      _doBoneSegmentation = doBoneSegmentation;
      _showBodyDomainOnly = showBodyDomainOnly;
      _boneDomainOpacity = boneDomainOpacity;
      _sculptDomain = sculptDomain;
      
      AcceptInput("VolumeProperties", _volumeProperties);
      AcceptInput("VolumeToViewTransform", _volumeToViewTransform);
      AcceptInput("VolumeDataCookie", _volumeDataCookie);
      AcceptInput("BoneDomainAvailableAndRequiredByPreset", _boneDomainAvailableAndRequiredByPreset);
      AcceptInput("InvertedBodyDomainAvailableAndRequired", _invertedBodyDomainAvailableAndRequired);
      AcceptInput("DisableRendering", _disableRendering);
      AcceptInput("DimensionsInPixels", _dimensionsInPixels);
      AcceptInput("IntensityTransform", _intensityTransform);
      AcceptInput("ImageDataValueRange", _imageDataValueRange);
      AcceptInput("ClippedVolumeBounds", clippedVolumeBounds);
      AcceptInput("DownsizeLevel", _downsizeLevel);
      AcceptInput("SuperSamplingLevel", _superSamplingLevel);
      AcceptInput("DoInvertedBodySegmentation", _doInvertedBodySegmentation);
      AcceptInput("DoBoneSegmentation", _doBoneSegmentation);
      AcceptInput("ShowBodyDomainOnly", _showBodyDomainOnly);
      AcceptInput("BoneDomainOpacity", _boneDomainOpacity);
      AcceptInput("SculptDomain", _sculptDomain);
    }

    /// <summary>
    /// Extended to return a much more accurate estimate of the rendering time at full resolution (providing that
    /// the input is at full resolution) by tracking the actual rendering times.
    /// </summary>
    /// <param name="resolution">The resolution at which to query the estimated update time.</param>
    public override double GetEstimatedUpdateTime(Resolution resolution)
    {
      // Only Full uses the measured history: the average of recent full-resolution render times in
      // milliseconds plus the inputs' own estimate. For example, an average of 800 plus 50 from
      // the inputs gives 850.
      if (resolution == Resolution.Full)
      {
        return (_fullResolutionTimings.Average + GetInputEstimatedUpdateTime(resolution));
      }
      // Medium and Minimum fall back to the base estimate, because only full-resolution renders
      // are timed.
      return base.GetEstimatedUpdateTime(resolution);
    }

    /// <summary>
    /// Class that renders directly into the object pool of this state to avoid copying)
    /// </summary>
    protected override StatusCode RenderImageAndStoreInObjectPool(IAbortableRenderVrClient volumeServices, 
        IAborter aborter, Resolution resolution)
    {
      StatusCode result = StatusCode.Failed;

      using (var safeVolumeServices = new SafelyAbortableRenderVr(aborter, volumeServices))
      {
        // Super-sampling is read before the shortcut below, because the shortcut applies only when
        // it is zero.
        SuperSamplingLevel superSampling = _superSamplingLevel.GetValueForResolution(resolution);
        
        // To cut it short, we should NEVER mess with the object pools of other states without 
        // very good reasons
        if (resolution == Resolution.Full && superSampling==0 && !DoesResolutionNeedUpdate(Resolution.Medium))
        {
          // Shortcut: for a Full request without super-sampling, when Medium is already up to
          // date, the Medium image is copied into the Full pool instead of rendering again.
          IBuffer<uint> lowResolutionResult;
          if (TryGetValueInternal(Resolution.Medium, out lowResolutionResult))
          {
            UpdateObjectPool(lowResolutionResult, resolution);
            // The shortcut returns before the stopwatch starts, so these reuses never enter the
            // timing statistics.
            return StatusCode.Success;
          }
        }
        
        // The timed-event object is not used in the body; the using block only marks the span
        // under RenderSvr.
        using (var timinglogger = new AutoTimedEvent(TimedEventIds.RenderSvr))
        {
          IBuffer<uint> renderingBuffer = null;
          try
          {
            // The stopwatch is reset and started only for Full, so Medium and Minimum renders do
            // not disturb the full-resolution history.
            if (resolution == Resolution.Full)
            {
              _stopwatch.Reset();
              _stopwatch.Start();
            }

            IntegerSize2 dimensionsInPixels = _dimensionsInPixels.Value;
            // An empty image size or the global rendering switch skips the service call and
            // reports a success with no new image, with a null buffer.
            if (dimensionsInPixels.IsEmpty || _disableRendering.Value)
            {
              result = StatusCode.SuccessWithNoChange;
            }
            else
            {
              try
              {
                // The patient-to-volume transform is not a state input of this class; it is
                // derived on every render by inverting VolumeToPatientTransform from the volume
                // properties.
                renderingBuffer = safeVolumeServices.RenderVR(dimensionsInPixels.Width,
                    dimensionsInPixels.Height, _volumeToViewTransform.Value, 
                    _volumeProperties.Value.VolumeToPatientTransform.Invert(),
                    _intensityTransform.Value, _imageDataValueRange.Value, 
                    _volumeProperties.Value.VolumeBoundsInVolumeSpace, _clippedVolumeBounds.Value,
                    _downsizeLevel.GetValueForResolution(resolution), superSampling, 
                    _doInvertedBodySegmentation.Value, _doBoneSegmentation.Value,
                    _showBodyDomainOnly.Value, _boneDomainOpacity.Value, _sculptDomain.Value);

                // A finished render reports Success (a new image), which the timing code in the
                // finally block tests for.
                result = StatusCode.Success;
              }
              catch (FaultException<VolumeServiceCallAbortedFault>)
              {
                // Only the aborted-call fault is caught. The status then stays Aborted,
                // so this render is not recorded as a full-resolution timing.
                result = StatusCode.Aborted;
              }
            }
            
            // Unlike the MIP class, this also runs in the skipped case, so the pool is updated
            // with a null buffer there too.
            UpdateObjectPool(renderingBuffer, resolution);
          }
          finally
          {
            if (renderingBuffer != null)
            {
              renderingBuffer.Dispose();
            }

            // Timing is recorded only for a finished Full render (Success); the skipped empty or
            // disabled case stays out of the history. A render that threw leaves
            // Failed and is not recorded.
            if (resolution == Resolution.Full && result == StatusCode.Success)
            {
              _stopwatch.Stop();
              // Times are stored in milliseconds in OutlierStatistics, which is built with the
              // values 3 and 20000; GetEstimatedUpdateTime reads their average.
              _fullResolutionTimings.Add(_stopwatch.Elapsed.TotalMilliseconds);
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Directly zero out the buffer, causing nothing rendered
    /// </summary>
    /// <param name="buffer">The buffer to clear.</param>
    protected unsafe override void ClearBuffer(IBuffer<uint> buffer)
    {
      // The byte size is divided by four to get the element count, e.g. 1048576 bytes gives 262144
      // values; trailing bytes beyond a multiple of four stay untouched.
      int length = buffer.SizeInBytes/4; // Size is in bytes but we are using 32-bit values
      // Unlike the MIP background of 65535, SVR clears every value to zero. Writing through an int
      // pointer instead of a uint pointer gives the same bits for zero.
      int cleanedVoxel = 0;
      var pData = (int*) buffer.Pointer.ToPointer();

      for (int i = 0; i < length; ++i)
      {
        *pData++ = cleanedVoxel;
      }
    }
  }
}
