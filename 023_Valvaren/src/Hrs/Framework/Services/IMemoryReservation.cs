using System;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// A block of reserved memory; dispose it to release the reservation.
	/// </summary>
	public interface IMemoryReservation : IDisposable
	{
		/// <summary>
		/// This function returns a number of kilobytes actually reserved for use.
		/// If no reservation was possible previous to construction of reservation
		/// this value will be zero.
		/// </summary>
		long KilobytesReserved { get; }
	}
}
