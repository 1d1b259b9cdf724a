using IntegerSize2 = Ok.Primitives.IntegerSize2;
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
  /// State that computes a MIP image using VolumeServices
  /// </summary>
  public class MipRenderedImage : VolumeServiceRenderedImage<ushort, IAbortableRenderIpClient, IRenderIpClient>
  {
    /// <summary>
    /// Inner class that implements aborting rendering, repeatedly calling the service in volumeServices containing the dllServices
    /// </summary>
    private class SafelyAbortableRenderIp : SafelyAbortableVolumeRenderingServiceBase,
        IAbortableRenderIpClient
    {
      /// <summary>
      /// To be able to access the wrapped service
      /// </summary>
      private readonly IAbortableRenderIpClient _volumeServices;

      /// <summary>
      /// Class constructor
      /// </summary>
      /// <param name="aborter">An external aborter, canceling calls to the service if triggered</param>
      /// <param name="volumeServices">The IVolumeServices instance containing the multi purpose DLL service channel</param>
      public SafelyAbortableRenderIp(IAborter aborter, IAbortableRenderIpClient volumeServices)
          : base(aborter, volumeServices)
      {
        // Keeps a typed reference besides the one handed to the base so that RenderIP can call the
        // service method directly; a null service is rejected here, before any render is
        // attempted.
        _volumeServices = PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
      }


      /// <summary>
      /// Wrapper function for the service over the same-named function in the IRenderIp interface,
      /// adding support for aborting (explanation for parameters can be found there)
      /// </summary>
      public IBuffer<ushort> RenderIP(int width, int height, Matrix44 volumeToViewTransform,
          Matrix44 patientToVolumeTransform, ProjectionMode projectionMode,
          Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, bool doInvertedBodySegmentation,
          bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
      {
        // The service call is passed as a delegate so that ResetAndRender decides when and how
        // often it runs under the aborter; all arguments are captured unchanged.
        return ResetAndRender(() => _volumeServices.RenderIP(width, height, volumeToViewTransform, patientToVolumeTransform, projectionMode, clippedVolumeBoundsInVolumeSpace, downsizeLevel, 
          doInvertedBodySegmentation, doBoneSegmentation, showBodyDomainOnly, boneDomainOpacity, sculptDomain));
      }
    }


    /// <summary>
    /// State within camera properties describing the point of view for the camera
    /// </summary>
    private readonly IMultiResolutionReadOnlyState<DownsizeLevel> _downsizeLevel;

    /// <summary>
    /// The image size for rendering, in pixels
    /// </summary>
    private readonly IReadOnlyState<IntegerSize2> _dimensionsInPixels;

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
    /// Transform between patient and volume space, belonging to the volume specified in <see cref="_volumeDataCookie"/>
    /// </summary>
    private readonly IReadOnlyState<Matrix44> _patientToVolumeTransform;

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
    /// Fills the whole buffer with the background value
    /// </summary>
    /// <param name="buffer">The buffer to clear.</param>
    protected unsafe override void ClearBuffer(IBuffer<ushort> buffer)
    {
      // The byte size is halved to get an element count, e.g. a 512 by 512 image is 524288 bytes
      // and 262144 ushorts. An odd byte count would leave its last byte untouched.
      int length = buffer.SizeInBytes/2; // Size is in bytes but we are using ushorts
      // The MIP background is ushort.MaxValue, 65535, not zero, so a cleared MIP buffer differs
      // from the zero-filled SVR buffer.
      ushort cleanedVoxel = ushort.MaxValue;
      // Writes go through the raw pointer without bounds checks, so the loop count must never
      // exceed SizeInBytes divided by two.
      var pData = (ushort*) buffer.Pointer.ToPointer();
      for (int i = 0; i < length; ++i)
      {
        *pData++ = cleanedVoxel;
      }
    }

    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="volumeServices">Wrapper for rendering services</param>
    /// <param name="dimensionsInPixels">Size of rendering in pixels</param>
    /// <param name="volumeToViewTransform">Transform mapping volume space to view space</param>
    /// <param name="patientToVolumeTransform">Transform from patient to volume space</param>
    /// <param name="volumeDataCookie">Pointer to volume data</param>
    /// <param name="boneDomainAvailableAndRequiredByPreset">Indicates whether the preset and other classification require the bone</param>
    /// <param name="invertedBodyDomainAvailableAndRequired">Indicates whether the preset, the sculpting and other classification filters require the inverted body</param>
    /// <param name="disableRendering">Global rendering switch</param>
    /// <param name="clippedVolumeBounds">The bounding box of the volume after clipping</param>
    /// <param name="downsizeLevel">Resolution determination by tracking</param>
    /// <param name="doInvertedBodySegmentation">Inverted body classification and voxel segmentation</param>
    /// <param name="doBoneSegmentation">Bone classification and voxel segmentation</param>
    /// <param name="showBodyDomainOnly">Mode to only show the body domain</param>
    /// <param name="boneDomainOpacity">Opacity weight associated with the bone filter</param>
    /// <param name="sculptDomain">Collection of user sculpt actions valid for sculpting rendering</param>
    public MipRenderedImage(IAbortableRenderIpClient volumeServices, IReadOnlyState<IntegerSize2> dimensionsInPixels,
      IReadOnlyState<Matrix44> volumeToViewTransform, IReadOnlyState<Matrix44> patientToVolumeTransform,
#pragma warning disable 612,618 // Obsolete due to interface definition
      IReadOnlyState<int> volumeDataCookie,
#pragma warning restore 612,618
      IReadOnlyState<bool> boneDomainAvailableAndRequiredByPreset,
      IReadOnlyState<bool> invertedBodyDomainAvailableAndRequired,
      IReadOnlyState<bool> disableRendering, IReadOnlyState<Bounds3> clippedVolumeBounds, 
      IMultiResolutionReadOnlyState<DownsizeLevel> downsizeLevel, IReadOnlyState<bool> doInvertedBodySegmentation,
      IReadOnlyState<bool> doBoneSegmentation, IReadOnlyState<bool> showBodyDomainOnly,
      IReadOnlyState<double> boneDomainOpacity, IReadOnlyState<ImmutableCollection<UserSculptAction>> sculptDomain)
      : base(volumeServices, dimensionsInPixels, UpdateType.ValidAtExactResolutionOrHigher, Resolution.Full,
        Resolution.Medium, Resolution.Minimum)
    {
      // Every input is checked for null before any field is assigned, so a partly built object is
      // never left registered with the framework.
      PreconditionHelper.CheckNotNull(dimensionsInPixels, "dimensionsInPixels");
      PreconditionHelper.CheckNotNull(volumeToViewTransform, "volumeToViewTransform");
      PreconditionHelper.CheckNotNull(patientToVolumeTransform, "patientToVolumeTransform");
      PreconditionHelper.CheckNotNull(volumeDataCookie, "volumeDataCookie");
      PreconditionHelper.CheckNotNull(boneDomainAvailableAndRequiredByPreset, "boneDomainAvailableAndRequiredByPreset");
      PreconditionHelper.CheckNotNull(invertedBodyDomainAvailableAndRequired, "invertedBodyDomainAvailableAndRequired");
      PreconditionHelper.CheckNotNull(disableRendering, "disableRendering");
      PreconditionHelper.CheckNotNull(clippedVolumeBounds, "clippedVolumeBounds");
      PreconditionHelper.CheckNotNull(downsizeLevel, "downsizeLevel");
      PreconditionHelper.CheckNotNull(doInvertedBodySegmentation, "doInvertedBodySegmentation");
      PreconditionHelper.CheckNotNull(doBoneSegmentation, "doBoneSegmentation");
      PreconditionHelper.CheckNotNull(showBodyDomainOnly, "showBodyDomainOnly");
      PreconditionHelper.CheckNotNull(boneDomainOpacity, "boneDomainOpacity");
      PreconditionHelper.CheckNotNull(sculptDomain, "sculptDomain");

      _dimensionsInPixels = dimensionsInPixels;
      _volumeToViewTransform = volumeToViewTransform;
      _patientToVolumeTransform = patientToVolumeTransform;
      _volumeDataCookie = volumeDataCookie;
      _boneDomainAvailableAndRequiredByPreset = boneDomainAvailableAndRequiredByPreset;
      _invertedBodyDomainAvailableAndRequired = invertedBodyDomainAvailableAndRequired;
      _disableRendering = disableRendering;
      _clippedVolumeBounds = clippedVolumeBounds;
      _downsizeLevel = downsizeLevel;
      _doInvertedBodySegmentation = doInvertedBodySegmentation;
      _doBoneSegmentation = doBoneSegmentation;
      _showBodyDomainOnly = showBodyDomainOnly;
      _boneDomainOpacity = boneDomainOpacity;
      _sculptDomain = sculptDomain;

      // Only states registered through AcceptInput trigger invalidation when they change. The
      // patient-to-volume transform is passed to the renderer and is registered here as well.
      AcceptInput("DimensionsInPixels", _dimensionsInPixels);
      AcceptInput("VolumeToViewTransform", _volumeToViewTransform);
      AcceptInput("PatientToVolumeTransform", _patientToVolumeTransform);
      AcceptInput("VolumeDataCookie", _volumeDataCookie);
      AcceptInput("BoneDomainAvailableAndRequiredByPreset", _boneDomainAvailableAndRequiredByPreset);
      AcceptInput("InvertedBodyDomainAvailableAndRequired", _invertedBodyDomainAvailableAndRequired);
      AcceptInput("DisableRendering", _disableRendering);
      // This passes the constructor parameter instead of the field; both refer to the same object
      // after the assignment above.
      AcceptInput("ClippedVolumeBounds", clippedVolumeBounds);
      AcceptInput("DownsizeLevel", _downsizeLevel);
      AcceptInput("DoInvertedBodySegmentation", _doInvertedBodySegmentation);
      AcceptInput("DoBoneSegmentation", _doBoneSegmentation);
      AcceptInput("ShowBodyDomainOnly", _showBodyDomainOnly);
      AcceptInput("BoneDomainOpacity", _boneDomainOpacity);
      AcceptInput("SculptDomain", _sculptDomain);
    }

    /// <summary>
    /// Class that renders directly into the object pool of this state (for performance reasons)
    /// which is also required internally);
    /// </summary>
    protected override StatusCode RenderImageAndStoreInObjectPool(IAbortableRenderIpClient volumeServices, IAborter aborter,
        Resolution resolution)
    {
      // Failed is the starting value and is returned only if no later branch sets a status.
      StatusCode result = StatusCode.Failed;

      // The wrapper is disposed when rendering ends, normally or by exception, so its link to the
      // aborter does not outlive this render.
      using (var safeVolumeServices = new SafelyAbortableRenderIp(aborter, volumeServices))
      {
        // Times the whole MIP render under RenderMip, including the empty-size and
        // disabled-rendering shortcut.
        using (new AutoTimedEvent(TimedEventIds.RenderMip))
        {
          IBuffer<ushort> renderingBuffer = null;
          try
          {
            IntegerSize2 dimensionsInPixels = _dimensionsInPixels.Value;
            // An empty image size or the global rendering switch skips the service call, leaves
            // the buffer null and reports a success with no new image.
            if (dimensionsInPixels.IsEmpty || _disableRendering.Value)
            {
              result = StatusCode.SuccessWithNoChange;
            }
            else
            {
              try
              {
                // The downsize level comes from the multi-resolution state for the resolution
                // being rendered, so Full, Medium and Minimum each get their own level. The
                // projection is always maximum intensity.
                renderingBuffer = safeVolumeServices.RenderIP(dimensionsInPixels.Width,
                    dimensionsInPixels.Height, _volumeToViewTransform.Value,_patientToVolumeTransform.Value,
                    ProjectionMode.Maximum, _clippedVolumeBounds.Value, _downsizeLevel.GetValueForResolution(resolution),
                    _doInvertedBodySegmentation.Value, _doBoneSegmentation.Value, _showBodyDomainOnly.Value,
                    _boneDomainOpacity.Value, _sculptDomain.Value);

                // A finished render reports Success (a new image), unlike the skipped case.
                result = StatusCode.Success;
              }
              catch (FaultException<VolumeServiceCallAbortedFault>)
              {
                // Only the aborted-call fault is caught here. Any other fault or exception leaves
                // this method after the finally block has disposed the buffer.
                result = StatusCode.Aborted;
              }
              // This runs after both a successful and an aborted render; after an abort the buffer
              // passed in is null.
              UpdateObjectPool(renderingBuffer, resolution);
            }
          }
          finally
          {
            // The rendered buffer is always disposed here, even after UpdateObjectPool, so the
            // object pool must not keep a reference to this instance.
            if (renderingBuffer != null)
            {
              renderingBuffer.Dispose();
            }
          }
        }
      }

      return result;
    }
  }
}
