using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache {
  /// <summary>
  /// Input is only available at a specified resolution when we use this map.  You
  /// use the translated resolution as a key string with the cache.  If the translated
  /// resolution doesn't match the "only available" resolution we always return false
  /// with translated resolution set to Resolution.Null to indicate that the input is
  /// not available at all.
  /// </summary>
  public class InputOnlyAvailableAtResolutionMap : IInputUpdateResolutionMap {
    /// <summary>
    /// The one resolution for which a request succeeds.
    /// </summary>
    private Resolution _onlyAvailableResolution;

    public InputOnlyAvailableAtResolutionMap(Resolution resolution) {
      _onlyAvailableResolution = resolution;
    }


    #region IInputUpdateResolutionMap Members
    /// <summary>
    /// If this map was built with Resolution.Null, every request fails, because the Null check
    /// comes first.
    /// </summary>
    public bool TryTranslateResolution(Resolution originalResolution, out Resolution translatedResolution) {
      if (originalResolution == Resolution.Null || originalResolution != _onlyAvailableResolution) {
        translatedResolution = Resolution.Null;
        return false;
      }

      translatedResolution = originalResolution;
      return true;
    }
    #endregion
  }
}
