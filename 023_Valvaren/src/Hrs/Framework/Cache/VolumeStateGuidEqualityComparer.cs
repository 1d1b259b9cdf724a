/*
 * Compares IVolume3d values by Id alone, through one lazily created shared instance, so that
 * volumes with the same Id count as the same key whatever their other state.
 */
using Valvaren.Hrs.DomainObjects;
using System.Windows;

namespace Valvaren.Hrs.Framework.Cache {
  public class VolumeStateGuidEqualityComparer : StateValueEqualityComparerBase<IVolume3d> {

    private static VolumeStateGuidEqualityComparer _instance;
    public static VolumeStateGuidEqualityComparer Instance {
      get {
        if (_instance == null) {
          _instance = new VolumeStateGuidEqualityComparer();
        }
        return _instance;
      }
    }

    private VolumeStateGuidEqualityComparer() : base() {
    }

    public override bool Equals(IVolume3d x, IVolume3d y) {
      // A null on either side gives false, even when both arguments are null.
      return x is object && y is object && x.Id == y.Id;
    }

    public override int GetHashCode(IVolume3d obj) {
      return obj.Id.GetHashCode();
    }

  }
}
