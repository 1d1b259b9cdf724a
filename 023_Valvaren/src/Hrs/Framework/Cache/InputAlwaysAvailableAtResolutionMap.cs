using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache {
  /// <summary>
  /// Input is always available at a specified resolution when we use this map.  You
  /// request a resolution and if it is Resolution.Null that is what is returned.
  /// If you ask for any other resolution then the "always available" resolution is
  /// returned.
  /// </summary>
  public class InputAlwaysAvailableAtResolutionMap : IInputUpdateResolutionMap {
    /// <summary>
    /// Every request except Resolution.Null is redirected to this resolution, whatever was asked
    /// for.
    /// </summary>
    private Resolution _alwaysAvailableResolution;

    public InputAlwaysAvailableAtResolutionMap(Resolution resolution) {
      _alwaysAvailableResolution = resolution;
    }


    #region IInputUpdateResolutionMap Members
    /// <summary>
    /// Returns true for any non-null request, even one far from the fixed resolution.
    /// </summary>
    public bool TryTranslateResolution(Resolution originalResolution, out Resolution translatedResolution) {
      if (originalResolution == Resolution.Null) {
        translatedResolution = Resolution.Null;
        return false;
      }

      translatedResolution = _alwaysAvailableResolution;
      return true;
    }
    #endregion
  }
}
