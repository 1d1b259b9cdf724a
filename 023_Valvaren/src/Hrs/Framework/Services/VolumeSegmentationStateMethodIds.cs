/*
 * String keys naming the body and bone segmentation status states for change notification.
 */
namespace Valvaren.Hrs.Framework.Services {
  internal static class VolumeSegmentationStateMethodIds {
    public static string BodyDomainStatus {
      get { return "BodyDomainStatus"; }
    }

    public static string BoneDomainStatus {
      get { return "BoneDomainStatus"; }
    }
  }
}
