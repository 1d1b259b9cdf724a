using System;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Global service uris for constructing service endpoints.
  /// </summary>
  public static class ServiceUris
  {
    /// <summary>
    /// Gets the URI for the volume service -- for testing use.
    /// </summary>
    public static Uri VolumeServiceUriBase { get { return CreateLocalUri(VolumeServicePathBase); } }

    /// <summary>
    /// Gets the URI to the resource manager endpoint.
    /// </summary>
    /// <value>
    /// The resource manager URI.
    /// </value>
    public static Uri ResourceManagerUri { get { return CreateLocalUri(ResourceManagerPath); } }

    /// <summary>
    /// Gets the URI to the image provider endpoint.
    /// </summary>
    /// <value>
    /// The image provider URI.
    /// </value>
    public static Uri ImageProviderUri { get { return CreateLocalUri(ImageProviderPath); } }

    /// <summary>
    /// Gets the URI to the derived image service endpoint.
    /// </summary>
    /// <value>
    /// The derived image URI.
    /// </value>
    public static Uri DerivedImageServiceUri { get { return CreateLocalUri(DerivedImageServicePath); } }

    /// <summary>
    /// Gets the URI to the derived series service endpoint.
    /// </summary>
    /// <value>
    /// The derived series service URI.
    /// </value>
    public static Uri DerivedSeriesServiceUri { get { return CreateLocalUri(DerivedSeriesServicePath); } }

    private static Uri CreateLocalUri(string path)
    {
      return new Uri(LocalServiceHostUri, new Uri(path, UriKind.Relative));
    }

    /// <summary>
    /// A new Uri is built on every access; all service endpoints share the net.pipe scheme on
    /// localhost.
    /// </summary>
    private static Uri LocalServiceHostUri { get { return new Uri(Uri.UriSchemeNetPipe + Uri.SchemeDelimiter + "localhost"); } }

    #region Local Services

    /// <summary>
    /// These paths become the single path segment of each endpoint, so they must match the names
    /// the hosting services register under.
    /// </summary>
    private static string DerivedImageServicePath { get { return "Valvaren.Hrs.Services.Client.DerivedImageService"; } }
    private static string DerivedSeriesServicePath { get { return "Valvaren.Hrs.Services.Client.DerivedSeriesService"; } }
    private static string ImageProviderPath { get { return "Valvaren.Hrs.Services.Client.ImageProvider"; } }
    private static string ResourceManagerPath { get { return "Valvaren.Hrs.Framework.Services.ResourceManager"; } }
    private static string VolumeServicePathBase { get { return "Valvaren.Hrs.Framework.VolumeService"; } }

    #endregion
  }
}
