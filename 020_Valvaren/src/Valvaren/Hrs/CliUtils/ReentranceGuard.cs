/*
 * Detects re-entry through a counter shared by every ReentranceCheck built on the same
 * ReentranceGuard. Each check atomically increments the counter and keeps the value it held
 * before, so only the first check sees 0. Example: an outer check gets 0 and a nested one gets 1,
 * so the nested check reports Reentering and VerifyAccess throws. Disposing the outer check resets
 * the counter to 0; disposing a nested check leaves it unchanged.
 */
using System;
using System.Threading;

namespace Valvaren.Hrs.CliUtils
{
	internal class ReentranceGuard
	{
		private int _token;

		public ReentranceGuard()
		{
			_token = 0;
		}

		/// <summary>
		/// Returned by ref so Interlocked can work directly on the guard's field rather than on a
		/// copy.
		/// </summary>
		public ref int Token
		{
			get
			{
				return ref _token;
			}
		}
	}

	internal class ReentranceCheck : IDisposable
	{
		private ReentranceGuard _guard;
		private int _guardValue;
		private int _lastCheck;

		/// <param name="guard">
		/// The ReentranceGuard to use to keep track of for reentrancy.
		/// </param>
		public ReentranceCheck(ReentranceGuard guard)
		{
			_guard = guard;
			// Interlocked.Increment returns the new value, so subtracting one gives the count seen
			// before this entry.
			int num = Interlocked.Increment(ref _guard.Token) - 1;
			_guardValue = num;
			_lastCheck = num;
		}

		private void Release()
		{
			// Only the check that saw 0 resets the counter, and it resets to 0 rather than
			// decrementing, which clears any nested entries still open.
			if (_guardValue == 0)
			{
				Interlocked.Exchange(ref _guard.Token, 0);
			}
		}

		/// <summary>
		/// Verify that this method is not being re-entered.
		/// </summary>
		public bool Reentering
		{
			get
			{
				return _guardValue != 0;
			}
		}

		public bool op_Implicit()
		{
			return _guardValue != 0;
		}

		public void VerifyAccess()
		{
			if (_guardValue != 0)
			{
				throw new InvalidOperationException("Reentrance detected." +
													"This method does not support reentrance.");
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
