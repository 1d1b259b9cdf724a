using System;
using System.Threading;

namespace Valvaren.Hrs.Framework.Tools
{
	/// <summary>
	/// Lock which prevents reentrance according to the specified <see cref="ReentranceLockPolicy"/> policy.
	/// </summary>
	public sealed class ReentranceLock : IDisposable
	{
		private bool _disposed;
		private ReaderWriterLockSlim _lock;
		private readonly ReentranceLockPolicy _policy;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReentranceLock"/> class.
		/// </summary>
		/// <param name="policy">The policy.</param>
		public ReentranceLock( ReentranceLockPolicy policy )
		{
			// use recursion policy of NoRecursion to ensure consistent behavior re: EnterReadLock (support/no support for recursion based on later changes to LockRecursionPolicy)
				
			_lock = new ReaderWriterLockSlim( LockRecursionPolicy.NoRecursion );
			_policy = policy;
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="ReentranceLock"/> class.
		/// </summary>
		~ReentranceLock()
		{
			Dispose( false );
		}

		/// <summary>
		/// Enters the lock.
		/// </summary>
		/// <exception cref="NotSupportedException">
		/// Unsupported policy
		/// </exception>
		/// <exception cref="LockRecursionException">
		/// Another thread has entered this lock.
		/// </exception>
		public void Enter()
		{
			switch ( _policy ) 
			{
				case ReentranceLockPolicy.NoReentranceOnSameThread:
					// With NoRecursion, a second EnterReadLock on the same thread throws
					// LockRecursionException. Other threads can still hold read locks at the same
					// time, so only same-thread reentry is stopped.
					_lock.EnterReadLock();
					break;
				case ReentranceLockPolicy.NoReentranceOnAnyThreadBlocking:
					// Other threads wait here until Exit. Reentry on the owning thread throws
					// LockRecursionException because recursion is off.
					_lock.EnterWriteLock();
					break;
				case ReentranceLockPolicy.NoReentranceOnAnyThreadNonBlocking:
					// A zero timeout returns false at once if any thread holds the lock, so
					// callers fail instead of waiting.
					if ( !_lock.TryEnterWriteLock( 0 ) ) 
					{
						throw new LockRecursionException( "Another thread has entered this lock." );
					}
					break;
				default:
					throw new NotSupportedException( "Unsupported policy: " + _policy );
			}
		}

		/// <summary>
		/// Exits the lock.
		/// </summary>
		/// <exception cref="NotSupportedException">Unsupported policy</exception>
		public void Exit()
		{
			switch ( _policy )
			{
				// Exit must run on the thread that called Enter, because ReaderWriterLockSlim
				// tracks ownership per thread.
				case ReentranceLockPolicy.NoReentranceOnSameThread:
					_lock.ExitReadLock();
					break;
				case ReentranceLockPolicy.NoReentranceOnAnyThreadBlocking:
				case ReentranceLockPolicy.NoReentranceOnAnyThreadNonBlocking:
					_lock.ExitWriteLock();
					break;
				default:
					throw new NotSupportedException( "Unsupported policy: " + _policy );
			}
		}

		/// <summary>
		/// Gets the policy.
		/// </summary>
		/// <value>
		/// The policy.
		/// </value>
		public ReentranceLockPolicy Policy
		{
			get { return _policy; }
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		private void Dispose( bool disposing )
		{
			if ( !_disposed ) 
			{
				// The finalizer path leaves _lock alone, since it may already have been finalized.
				if( disposing )
				{
					_lock.Dispose();
					_lock = null;
				}

				_disposed = true;
			}
		}
	}
}
