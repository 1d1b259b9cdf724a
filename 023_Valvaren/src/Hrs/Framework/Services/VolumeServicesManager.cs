using System;
using System.Collections.ObjectModel;
using Valvaren.Hrs.Framework.Services.Segmentation;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// The application's access to volume services: one pool of volume processes, made by the
    /// factory given, from which each volume gets its client and its state.
    /// </summary>
    public sealed class VolumeServicesManager : IVolumeServicesManager
    {
        private readonly CreateVolumeProcessPool _createVolumeProcessPool;
        private readonly object _lock = new object();
        private IVolumeProcessPool _pool;

        public VolumeServicesManager(CreateVolumeProcessPool createVolumeProcessPool)
        {
            if (createVolumeProcessPool == null)
                throw new ArgumentNullException("createVolumeProcessPool");
            _createVolumeProcessPool = createVolumeProcessPool;
        }

        /// <summary>
        /// The pool, made on first use.
        /// </summary>
        private IVolumeProcessPool Pool
        {
            get
            {
                lock (_lock)
                {
                    if (_pool == null)
                        _pool = _createVolumeProcessPool();
                    return _pool;
                }
            }
        }

        public IVolumeServicesClient GetClient(VolumeLoaderRequest loaderRequest)
        {
            return Pool.GetVolumeService(loaderRequest);
        }

        public VolumeServiceStateClient GetVolumeServiceState(VolumeLoaderRequest loaderRequest)
        {
            return Pool.GetVolumeServiceState(loaderRequest);
        }

        public void InitializePool()
        {
            GC.KeepAlive(Pool);
        }

        /// <summary>
        /// Disposes the pool and its processes; a later call makes a new pool.
        /// </summary>
        public void DisposePool()
        {
            IVolumeProcessPool pool;
            lock (_lock)
            {
                pool = _pool;
                _pool = null;
            }
            if (pool != null)
                pool.Dispose();
        }

        public bool IsProcessAllocatedAndNotReleased(string volumeId)
        {
            return Pool.IsProcessAllocatedAndNotReleased(volumeId);
        }

        public bool ReleaseProcess(string volumeId)
        {
            return Pool.ReleaseProcess(volumeId);
        }

        public void ReleaseUnusedProcesses(TimeSpan maxTimeSinceLastUsed)
        {
            Pool.ReleaseUnusedProcesses(maxTimeSinceLastUsed);
        }

        public MemoryUsage GetMemoryUsage(string volumeId)
        {
            return Pool.GetMemoryUsage(volumeId);
        }

        public ReadOnlyObservableCollection<string> Processes
        {
            get { return Pool.Processes; }
        }
    }
}
