using System.Diagnostics.CodeAnalysis;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.VR.Cache
{
  /// <summary>
  /// Calculates what the downsize level should be for MIP rendering based on the available resolutions
  /// </summary>
  public class MipAdaptiveDownsizeLevel : DerivedStateCache<DownsizeLevel>
  {
    /// <summary>
    /// Class constructor
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1805: DoNotInitializeUnnecessarily", Justification = "Explicit default is for clarity")]
    public MipAdaptiveDownsizeLevel() : base(UpdateType.ValidOnlyAtExactResolution, Resolution.Full, new[] { Resolution.Medium, Resolution.Minimum })
    {
    }

    /// <summary>
    /// Tries to re-compute the value of the derived state, leaving the result in <paramref name="value"/>
    /// </summary>
    /// <remarks>
    /// This is a re-computation method for a derived state, so the framework assumes that the result cache
    /// has been invalidated (if there was a cached value at all).
    /// When updating asynchronously, this method will be called from a worker thread. Accessing GUI related
    /// properties might cause problems due to thread concurrency issues.
    /// </remarks>
    /// <param name="aborter">An external aborter that is supposed to abort execution of this method when requested. May be null.</param>
    /// <param name="resolution">Resolution at which this method is called.</param>
    /// <param name="freshStart">Indicates whether this constitutes a fresh start for updating at this <paramref name="resolution"/></param>
    /// <param name="value">Output: re-computed value of the derived state. Is assigned a default value
    /// in cases where this is not <c>null</c> and the re-computation fails. Note that the output might differ when
    /// different resolutions are requested.</param>
    /// <returns><c>true</c> if the re-computation didn't fail. <c>false</c> equals the result of A/B'ing the compute operation</returns>
    protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart,
      out DownsizeLevel value)
    {
      // Full resolution maps to FullVolume, Medium to OneEighthVolume, and every other resolution, including Minimum,
      // falls through to OneSixtyFourthVolume. The constructor registers only Full, Medium and Minimum, so those
      // three branches cover every resolution this state is asked for.
      if (resolution == Resolution.Full)
      {
        value = DownsizeLevel.FullVolume;
      }
      else if (resolution == Resolution.Medium)
      {
        value = DownsizeLevel.OneEighthVolume;
      }
      else
      {
        value = DownsizeLevel.OneSixtyFourthVolume;
      }

      // The mapping cannot fail and ignores the aborter and freshStart, so the result is always
      // true and a value is assigned on every path.
      return true;
    }
  }
}
