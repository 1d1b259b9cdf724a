/*
 * Process manager that also hands out volume service clients and state clients for a loader
 * request.
 */
using System;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeProcessPool : IVolumeProcessManager, IDispatcherObject, IDisposable
	{
		IVolumeServiceClient GetVolumeService(VolumeLoaderRequest loaderRequest);
		VolumeServiceStateClient GetVolumeServiceState(VolumeLoaderRequest loaderRequest);
	}
}
