/*
 * Runs CT body and bone segmentation as abortable background tasks. Each Create method first
 * checks the inputs with CanPerformSegmentation. If they qualify, it wraps the Execute method of a
 * private analysis object in a task on the analyzer's background dispatcher; otherwise it returns
 * a task with a null result. Each analysis reserves memory before segmenting and releases it as
 * soon as segmentation returns. It then dilates the mask and hands it to the completion callback.
 */
using Aborter = Ok.Analysis.Aborter;
using Modality = Valvaren.Hrs.DomainObjects.Modality;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Services.Segmentation;
using Ok.Analysis;
using Ok.Analysis.Segmentation;
using Ok.Rendering;
using System;
using log4net;
using Ok.Primitives;
using System.Globalization;

namespace Valvaren.Hrs.Framework.Services
{
  using Bounds3 = Ok.Primitives.Bounds3;

  /// <summary>
  /// Volume analysis services.
  /// </summary>
  public class VolumeAnalyzer : IVolumeAnalyzer
  {
    /// <summary>
    /// Shared by every analysis this instance creates; a refused reservation ends that analysis
    /// with InvalidOperationException.
    /// </summary>
    private readonly IMemoryManager _memoryManager;
    private readonly BackgroundWorkDispatcher _backgroundDispatcher;

    /// <summary>
    /// Initializes a new instance of the <see cref="VolumeAnalyzer"/> class.
    /// </summary>
    /// <param name="memoryManager">Interface to the memory manager.</param>
    public VolumeAnalyzer(IMemoryManager memoryManager)
    {
      _memoryManager = memoryManager;
      _backgroundDispatcher = new BackgroundWorkDispatcher();
    }

    /// <summary>
    /// Creates a task to find the body domain.
    /// </summary>
    /// <param name="analyzerInputs">The analyzer inputs.</param>
    /// <returns>The task to find the body domain.</returns>
    public IAbortableTask<BitVolume> CreateFindBodyDomainTask(VolumeAnalyzerInputs analyzerInputs)
    {
      // Inputs that do not qualify, such as an MR volume or a tilted CT, produce a null result
      // without running any analysis.
      return AnalyzerInputsAreValid(analyzerInputs)
                ? AbortableTask.Run<BitVolume>(_backgroundDispatcher.Dispatcher, new BodySegmentationAnalysis(analyzerInputs, _memoryManager).Execute)
                : AbortableTask.FromResult<BitVolume>(null);
    }

    /// <summary>
    /// Creates a task to find the bone domain.
    /// </summary>
    /// <param name="analyzerInputs">The analyzer inputs.</param>
    /// <param name="getBodyDomain">A function to retrieve the body domain if it is known.</param>
    /// <returns>The task to find the bone domain.</returns>
    public IAbortableTask<BitVolume> CreateFindBoneDomainTask(VolumeAnalyzerInputs analyzerInputs, Func<BitVolume> getBodyDomain)
    {
      // getBodyDomain is not called here; it is passed along and invoked on the background
      // dispatcher during bone segmentation.
      return AnalyzerInputsAreValid(analyzerInputs)
                ? AbortableTask.Run<BitVolume>(_backgroundDispatcher.Dispatcher, new BoneSegmentationAnalysis(analyzerInputs, getBodyDomain, _memoryManager).Execute)
                : AbortableTask.FromResult<BitVolume>(null);
    }

    /// <summary>
    /// Returns true if <paramref name="modality"/> and <paramref name="isTilted"/> is qualified for the given segmentation task.
    /// </summary>
    /// <param name="modality">The modality.</param>
    /// <param name="isTilted">Whether the data set is tilted.</param>
    /// <returns><code>True</code> if a segmentation task can be performed, <code>false</code> otherwise.</returns>
    public static bool CanPerformSegmentation(Modality modality, bool isTilted)
    {
      // Only untilted CT qualifies; any other modality, and any tilted data set, returns false.
      return modality.Equals(Modalities.CT) && !isTilted;
    }

    private static bool AnalyzerInputsAreValid(VolumeAnalyzerInputs analyzerInputs)
    {
      return CanPerformSegmentation(analyzerInputs.VolumeInformation.Modality, analyzerInputs.VolumeInformation.IsTilted);
    }

    private class BoneSegmentationAnalysis
    {
      private static readonly ILog _Log = LogManager.GetLogger(typeof(BoneSegmentationAnalysis));
      private readonly VolumeAnalyzerInputs _inputs;
      private readonly Func<BitVolume> _bodyDomainSegmentation;
      private readonly IMemoryManager _memoryManager;

      public BoneSegmentationAnalysis(VolumeAnalyzerInputs inputs, Func<BitVolume> bodyDomainSegmentation, IMemoryManager memoryManager)
      {
        _inputs = inputs;
        _bodyDomainSegmentation = bodyDomainSegmentation;
        _memoryManager = memoryManager;
      }

      public void Execute(Aborter aborter, Action<BitVolume> onAnalysisComplete)
      {
        long predictedMemory;
        try
        {
          // The prediction is read as megabytes: it is multiplied by 1024 for the reservation and
          // shown unchanged as Mb in the failure message, so 300 reserves 307200.
          predictedMemory = BoneSegmentation.PredictMemoryUsageForDataSet(
            _inputs.ImageStack,
            _inputs.RescaleSlopeAndIntercept.Slope,
            _inputs.RescaleSlopeAndIntercept.Intercept,
            _inputs.AnatomicalRegion,
            _inputs.SegmentationThreadCount);
        }
        catch (Exception)
        {
          // Logs without the exception details, then rethrows the original exception so callers
          // still see its type and stack.
          _Log.Error("Unexpected error while computing predicted bone segmentation memory usage.");
          throw;
        }

        IMemoryReservation reservation;
        if (!_memoryManager.TryReserve(predictedMemory * 1024L, out reservation))
        {
          string message = string.Format(CultureInfo.InvariantCulture, "Insufficient memory available for bone segmentation ({0}Mb requested)", predictedMemory);
          throw new InvalidOperationException(message);
        }

        OutputDetails<BitVolume>? boneVolume = null;
        // The reservation is disposed when segmentation returns or throws, so the dilation below
        // runs after the reserved memory is released.
        using (reservation)
        {
          // The body domain function is invoked here, only after the reservation has succeeded.
          boneVolume = (OutputDetails<BitVolume>?)BoneSegmentation.SegmentBone(
            _inputs.ImageStack,
            _inputs.RenderImageStackBounds,
            _inputs.RescaleSlopeAndIntercept.Slope,
            _inputs.RescaleSlopeAndIntercept.Intercept,
            _inputs.AnatomicalRegion,
            _bodyDomainSegmentation.Invoke(),
            _inputs.SegmentationThreadCount,
            aborter);
        }

        if (boneVolume.Value.Output == null)
        {
          throw new InvalidOperationException("BoneSegmentation.SegmentBone has returned a null value.");
        }

        // A null mask throws above instead of reaching the callback; otherwise the bone mask is
        // grown by CubicDilate(3) before delivery.
        onAnalysisComplete(boneVolume.Value.Output.CubicDilate(3));
      }
    }

    private class BodySegmentationAnalysis
    {
      /// <summary>
      /// Fixed reservation in kilobytes that does not depend on the volume; 87040 / 1024 is exactly
      /// 85, the figure the failure message reports.
      /// </summary>
      private const long KbytesNeededForBodySegmentation = 87040L;

      private readonly VolumeAnalyzerInputs _inputs;
      private readonly IMemoryManager _memoryManager;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="inputs">Analysis inputs.</param>
      /// <param name="memoryManager">Memory manager.</param>
      public BodySegmentationAnalysis(VolumeAnalyzerInputs inputs, IMemoryManager memoryManager)
      {
        _inputs = inputs;
        _memoryManager = memoryManager;
      }

      public void Execute(Aborter aborter, Action<BitVolume> onAnalysisComplete)
      {
        IMemoryReservation reservation;
        if (!_memoryManager.TryReserve(KbytesNeededForBodySegmentation, out reservation))
        {
          const long memoryRequired = KbytesNeededForBodySegmentation / 1024L;
          var message = string.Format(CultureInfo.InvariantCulture, "Insufficient memory available for body segmentation ({0}Mb requested)", memoryRequired);
          throw new InvalidOperationException(message);
        }

        OutputDetails<BitVolume>? bodyVolume = null;
        using (reservation)
        {
          bodyVolume = (OutputDetails<BitVolume>?)BodySegmentation.SegmentBody(
            _inputs.ImageStack,
            _inputs.RenderImageStackBounds,
            _inputs.RescaleSlopeAndIntercept.Slope,
            _inputs.RescaleSlopeAndIntercept.Intercept,
            _inputs.SegmentationThreadCount,
            aborter);
        }

        if (bodyVolume == null || bodyVolume.Value.Output == null)
        {
          throw new InvalidOperationException("BodySegmentation.SegmentBody has returned a null value.");
        }

        // The body mask is grown by CubicDilate(2) and then inverted, so the callback receives a
        // volume that is set outside the dilated body rather than the body itself.
        BitVolume bodyExclusionDomain = bodyVolume.Value.Output.CubicDilate(2);
        BitVolume invertedVolume = bodyExclusionDomain.Invert();

        onAnalysisComplete(invertedVolume);
      }
    }
  }
}
