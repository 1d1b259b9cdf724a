using System;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Tracks RAM so large allocations can be reserved before they are made.
	/// </summary>
	public interface IMemoryManager : IDisposable
	{
		bool CheckMemory();
		
		/// <summary>
		/// This function checks if kilobytesRequested are currently available
		/// in RAM to consume. If so then reservation has to be used for any
		/// memory allocation.
		/// </summary>
		bool TryReserve(long kilobytesRequested, out IMemoryReservation reservation);
	}
}
