/*
 * Extends the volume process manager with a client lookup per loader request, plus explicit pool
 * setup and teardown.
 */
using Valvaren.Hrs.Framework.Services.Segmentation;

namespace Valvaren.Hrs.Framework.Services
{
    public interface IVolumeServicesManager : IVolumeProcessManager
    {
        IVolumeServicesClient GetClient(VolumeLoaderRequest loaderRequest);
        void InitializePool();
        void DisposePool();
    }
}
