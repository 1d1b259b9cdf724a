using System;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Defines a generic buffer representing unmanaged memory which is pinned in memory.
	/// </summary>
	public interface IBuffer : IDisposable
	{
		/// <summary>
		/// Size of the pinned memory block at Bytes.
		/// </summary>
		int SizeInBytes { get; }
		unsafe byte* Bytes { get; }
	}
	
	/// <summary>
	/// Typed view of a pinned buffer of T elements.
	/// </summary>
	public interface IBuffer<T> : IBuffer
		where T : struct
	{
		IntPtr Pointer { get; }
	}
}
