/*
 * Runs volume services in-process. The base class gets a memory manager and the MPR, VR and IP VR
 * renderers and raycasters from static factory calls, plus the caller's thread pool for saving MPR
 * series. This class adds a VolumeLoader wired to the base class's shutdown, volume-loading and
 * resource-status members.
 */
namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Local implementation of IVolumeService
  /// </summary>
  public class LocalVolumeService : VolumeServiceBase
  {
    private bool _disposed;
    private VolumeLoader _volumeLoader;

    /// <summary>
    /// ctor
    /// </summary>
    public LocalVolumeService(string id, IDisposableThreadPool saveMprSeriesThreadPool)
      : base(id, CreateMemoryManager(), CreateMprRenderer(), CreateVRRenderer(), CreateVRRaycaster(), CreateIpVRRenderer(),
      CreateIPVRRaycaster(), saveMprSeriesThreadPool)
    {
      _volumeLoader = new VolumeLoader(base.Shutdown, base.VolumeLoading, base.ResourcesStatusManager);
    }

    protected override IVolumeLoader VolumeLoader
    {
      get { return _volumeLoader; }
    }

    /// <summary>
    /// Dispose
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          // The _disposed flag keeps the loader from being disposed twice, and the loader is
          // released before base.Dispose tears down the base class's own members.
          _volumeLoader.Dispose();
          _volumeLoader = null;
        }

        _disposed = true;
      }
      base.Dispose(disposing);
    }

  }
}
