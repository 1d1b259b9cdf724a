/*
 * Manages processes keyed by volume ID. It checks and releases them, releases those unused longer
 * than a given span, reports memory use and lists the IDs.
 */
using System;
using System.Collections.ObjectModel;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeProcessManager
	{
		bool IsProcessAllocatedAndNotReleased(string volumeId);
		bool ReleaseProcess(string volumeId);
		void ReleaseUnusedProcesses(TimeSpan maxTimeSinceLastUsed);
		MemoryUsage GetMemoryUsage(string volumeId);

		ReadOnlyObservableCollection<string> Processes { get; }
	}
}
