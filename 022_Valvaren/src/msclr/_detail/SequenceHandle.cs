/*
 * Wraps a raw IMcKDOSequence pointer and hands it out unchanged through op_MemberSelection;
 * explicit Dispose releases it through ReleasePointer.
 */
using DO;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace msclr._detail
{
	internal partial class SequenceHandle : IDisposable
	{
		private unsafe IMcKDOSequence* ptr;

		public unsafe SequenceHandle(IMcKDOSequence* p)
		{
			ptr = p;
		}

		[SpecialName]
		public unsafe IMcKDOSequence* op_MemberSelection()
		{
			return ptr;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Release runs only on the explicit Dispose path; a call with false does nothing.
			if (disposing)
			{
				ReleasePointer();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
