/*
 * A stateless resolution map shared through one instance: any non-Null resolution comes back
 * unchanged with true, and Resolution.Null yields Null with false.
 */
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache {
  /// <summary>
  /// Maps the requested resolution directly to the update resolution without any modifications
  /// </summary>
  public class DirectResolutionMap : IInputUpdateResolutionMap {
    private static readonly DirectResolutionMap s_instance = new DirectResolutionMap();

    /// <summary>
    /// Private so Instance stays the only object.
    /// </summary>
    private DirectResolutionMap() { }

    public static DirectResolutionMap Instance {
      get { return s_instance; }
    }


    #region IInputUpdateResolutionMap Members
    public bool TryTranslateResolution(Resolution originalResolution, out Resolution translatedResolution) {
      // Null counts as no translation, so callers see false rather than a Null key.
      if (originalResolution == Resolution.Null) {
        translatedResolution = Resolution.Null;
        return false;
      }

      translatedResolution = originalResolution;
      return true;
    }
    #endregion
  }
}
