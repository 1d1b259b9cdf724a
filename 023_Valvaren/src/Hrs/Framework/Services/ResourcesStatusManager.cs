using System;
using System.Threading;
using log4net;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Decides which views the loaded volume can have from the memory the memory manager grants:
	/// MPR needs the volume's data, VR its worst-case rendering needs on top (more for each VR
	/// image stack added). The result is published on the volume's state; a periodic check drops
	/// to nothing available when the memory manager reports memory exhausted.
	/// </summary>
	public sealed class ResourcesStatusManager : IResourcesStatusManager
	{
		private static readonly ILog _Log = LogManager.GetLogger(typeof(ResourcesStatusManager));
		private static readonly TimeSpan _MemoryCheckPeriod = TimeSpan.FromSeconds(5);

		private readonly IMemoryManager _memoryManager;
		private readonly object _lock = new object();
		private IVolumeLoading _volumeLoading;
		private IMemoryReservation _mprReservation;
		private IMemoryReservation _vrReservation;
		private int _vrStacks;
		private Timer _memoryCheckTimer;
		private ResourcesStatus _status = ResourcesStatus.AllAvailable;
		private bool _disposed;

		public ResourcesStatusManager(IMemoryManager memoryManager)
		{
			_memoryManager = PreconditionHelper.CheckNotNull(memoryManager, "memoryManager");
		}

		public void SetVolumeLoading(IVolumeLoading volumeLoading)
		{
			lock (_lock)
			{
				_volumeLoading = volumeLoading;
			}
		}

		public void AddVRResources(int numberOfStacks)
		{
			lock (_lock)
			{
				_vrStacks += numberOfStacks;
			}
		}

		/// <summary>
		/// Releases what was reserved and reserves again for the volume as it is now.
		/// </summary>
		public ResourcesStatus RecalculateMemoryRequirement()
		{
			lock (_lock)
			{
				ReleaseReservations();
				VolumeInformation information = _volumeLoading == null ? null : _volumeLoading.Information;
				if (information == null)
				{
					return Publish(ResourcesStatus.AllAvailable);
				}

				long mprKilobytes = information.ImageDataSizeInKilobytes;
				ResourcesStatus status = ResourcesStatus.None;
				if (_memoryManager.TryReserve(mprKilobytes, out _mprReservation))
				{
					status |= ResourcesStatus.MprAvailable;
					long vrKilobytes = MemoryRequirementsCalculator.CalculateWorstCaseVRMemoryRequirementsInKB(information, 1)
						+ _vrStacks * mprKilobytes;
					if (_memoryManager.TryReserve(vrKilobytes, out _vrReservation))
					{
						status |= ResourcesStatus.VRAvailable;
					}
				}
				_Log.InfoFormat("Resources for volume {0}: {1}", information.SequenceId, status);
				return Publish(status);
			}
		}

		public void StartPeriodicMemoryCheck()
		{
			lock (_lock)
			{
				if (_memoryCheckTimer == null && !_disposed)
				{
					_memoryCheckTimer = new Timer(state => MemoryCheck(), null, _MemoryCheckPeriod, _MemoryCheckPeriod);
				}
			}
		}

		public void StopPeriodicMemoryCheck()
		{
			lock (_lock)
			{
				if (_memoryCheckTimer != null)
				{
					_memoryCheckTimer.Dispose();
					_memoryCheckTimer = null;
				}
			}
		}

		/// <summary>
		/// Nothing stays available once the memory manager reports memory exhausted.
		/// </summary>
		public ResourcesStatus MemoryCheck()
		{
			lock (_lock)
			{
				if (!_memoryManager.CheckMemory())
				{
					ReleaseReservations();
					return Publish(ResourcesStatus.None);
				}
				return _status;
			}
		}

		public void Dispose()
		{
			lock (_lock)
			{
				StopPeriodicMemoryCheck();
				ReleaseReservations();
				_disposed = true;
			}
		}

		private ResourcesStatus Publish(ResourcesStatus status)
		{
			_status = status;
			if (_volumeLoading != null && _volumeLoading.State != null)
			{
				_volumeLoading.State.ResourcesAvailableForVolume.Value = status;
			}
			return status;
		}

		private void ReleaseReservations()
		{
			if (_vrReservation != null)
			{
				_vrReservation.Dispose();
				_vrReservation = null;
			}
			if (_mprReservation != null)
			{
				_mprReservation.Dispose();
				_mprReservation = null;
			}
		}
	}
}
