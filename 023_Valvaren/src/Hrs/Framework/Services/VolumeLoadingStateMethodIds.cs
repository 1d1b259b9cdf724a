using dom = Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Method identifiers for volume data work request calls.
  /// </summary>
  internal static class VolumeLoadingStateMethodIds
  {
    /// <summary>
    /// Identifier for the method called to build a request for checking the number of images to load.
    /// </summary>
    public static string ImagesToLoad { get { return "ImagesToLoad"; } }

    /// <summary>
    /// Identifier for the method called to build a request for checking the number of images loaded already.
    /// </summary>
    public static string ImagesLoaded { get { return "ImagesLoaded"; } }

    /// <summary>
    /// Identifier for the method called to build a request for the volume data cookie.
    /// </summary>
    public static string VolumeDataCookie { get { return "VolumeDataCookie"; } }

    /// <summary>
    /// Identifier for the method called to build a request for the data range.
    /// </summary>
    public static string DataRange { get { return "DataRange"; } }

    /// <summary>
    /// Identifier for the method called to build a request for retrieving whether the original pixel data is signed.
    /// </summary>
    public static string OriginalPixelDataIsSigned { get { return "OriginalPixelDataIsSigned"; } }

    /// <summary>
    /// Identifier for the method called to build a request for the worst image compression type contributing to the active volume.
    /// </summary>
    public static string WorstImageCompression { get { return "WorstImageCompression"; } }
  }

}
