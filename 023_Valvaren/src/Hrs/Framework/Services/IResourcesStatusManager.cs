/*
 * Works out from the volume loading and the added VR stacks which resources memory allows. It
 * checks memory once or periodically and returns a ResourcesStatus.
 */
using Valvaren.Hrs.Framework.Primitives;
using System;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IResourcesStatusManager : IDisposable
	{
		void SetVolumeLoading(IVolumeLoading volumeLoading);
		ResourcesStatus RecalculateMemoryRequirement();
		void AddVRResources(int numberOfStacks);

		void StartPeriodicMemoryCheck();
		void StopPeriodicMemoryCheck();

		ResourcesStatus MemoryCheck();
	}
}
