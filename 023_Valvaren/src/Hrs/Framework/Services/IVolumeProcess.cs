/*
 * Disposable volume process that exposes its session channel, memory usage and event callback.
 */
using System;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeProcess : IDisposable
	{
		void SetCallback(IVolumeEvents callbackObject);
		IVolumeServiceSessionClient VolumeServiceSessionChannel { get; }
		MemoryUsage MemoryUsage { get; }
	}
}
