using System;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.License
{
	/// <summary>
	///     HRS-specific wrapper for SAL license and sessions.
	/// </summary>
	/// 
	/// <remarks>
	///     There is no concept of license/session acquisition failure; if we cannot acquire either, the constructor 
	///     throws an exception. Client can use ValidUntil to determine when the license/session will expire.
	///     
	///     Client has the flexibility to decide how often it will check for license/session validity. Client can
	///     also do an out-of-cycle refresh of license/session validity any time it pleases.
	///     
	///     Once a license/session is released, this object cannot be reused to either acquire a session, or 
	///     to refresh an already acquired session; client must create a new instance to accomplish those tasks.
	///  
	///     <p> This wrapper is using MtaThread class to implement an apartment (MTA) thread that can be used 
	///         to call the underlying native COM SalWrapper_v2 features; apartment threads are a way of ensuring 
	///         that all calls to the same COM object are thread-safe.
	///
	///     <p> This wrapper is using the "lock" mechanism to protect all APIs from being called by 
	///         multiple threads concurrently; again, it is meant to be thread-safe. 
	///     
	///  </remarks>
	public partial class HrsLicense : IDisposable
	{
		/// <summary>
		///     Returns one of the enumerated values that best describes the current state.
		/// </summary>
		/// 
		/// <remarks>
		///     The various enumerated values, and their meaning:
		///     
		///     <list type="bullet">
		///     <item>
		///     <term> Valid </term>
		///     <description>
		///         This object is valid, contains valid license, and is either successfully refreshed, or is 
		///         otherwise not due to be refreshed at the moment.
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> Unknown </term>
		///     <description>
		///         This object is not valid; it could indicate an HRS API failure (CreateObject or Open) that 
		///         resulted in a failure to instantiate a license/session; or it could indicate generic failure
		///         of some COM/SAL API while refreshing. Client should take this to mean a permanent error.
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> Invalid </term>
		///     <description>
		///         This object is not valid; it indicates that the general serial number of the license has not
		///         been properly converted; very likely indicates corrupt license. License cannot be obtained, 
		///         nor can it be refreshed without instantiating a new object.
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> DateExpired </term>
		///     <description>
		///         The license date has expired. License cannot be obtained, nor can it be refreshed without 
		///         instantiating a new object. 
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> ConcurrencyViolation </term>
		///     <description>
		///         There are not enough licenses for the requested concurrency. License cannot be obtained, nor 
		///         can it be refreshed without instantiating a new object.
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> DurationExpired </term>
		///     <description>
		///         The license duration has expired. License cannot be obtained, nor can it be refreshed without
		///         instantiating a new object.
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> NotFound </term>
		///     <description>
		///         The license/session is not found. This can mean either that the server is dead, or that our 
		///         registration has been bumped-off because really old clients got better of us (belong to the 
		///         same person). This value is truly interpreted as "not found" only if License.IsServerAlive
		///         says so. License cannot be obtained, nor can it be refreshed without instantiating a new object.
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> Released </term>
		///     <description>  
		///         This object is explicitly released by the client; client can not obtain license anymore, nor
		///         should it attempt to. License can not be refreshed without instantiating a new object.
		///     </description>
		///     </item>
		///     
		///     <item>
		///     <term> SalStatusNotFound </term>
		///     <description>
		///         The SAL wrapper itself didn't even recognize the SAL status, i.e., it is neither valid (200),
		///         nor UnKnown (0), nor Invalid (400), nor DateExpired (401), nor ConcurrencyViolation (402), 
		///         nor DurationExpired (403), nor NotFound (404), nor Released (405). Client can, OTOH, interpret
		///         this to mean a permanent error.
		///     </description>
		///     </item>
		///     </list>
		///     
		/// </remarks>
		public enum Status
		{
			/// <summary>
			/// The order of these members sets their integer values, which callers may have stored
			/// or compared, so append rather than insert.
			/// </summary>
			Valid, 
			Unknown, 
			Invalid, 
			DateExpired, 
			ConcurrencyViolation, 
			DurationExpired, 
			NotFound, 
			Released, 
			SalStatusNotFound,
			TempHrsDWorkAround
		};

		/// <summary>
		///     Mapping to return enumerated Status based on the underlying SAL status.
		/// </summary>
		/// 
		/// <remarks>
		///     Client doesn't need to be exposed to underlying (integer) SAL status.
		/// </remarks>
		/// 
		/// <param name="salStatus">
		///     .
		/// </param>
		/// 
		/// <returns>
		///     .
		/// </returns>
		public static Status StatusFromSalStatus(UInt32 salStatus)
		{
			// Enum ordinals are not SAL codes: Valid is 0 here while SAL 0 maps to Unknown, so
			// never cast between them. Every code not listed, including 1 or 201, falls to
			// SalStatusNotFound.
			switch (salStatus)
			{
				// Checked against SAL_WRAPPER.idl
				//
				case 200: return Status.Valid;
				case 0: return Status.Unknown;
				case 400: return Status.Invalid;
				case 401: return Status.DateExpired;
				case 402: return Status.ConcurrencyViolation;
				case 403: return Status.DurationExpired;
				case 404: return Status.NotFound;
				case 405: return Status.Released;
				default: return Status.SalStatusNotFound;
			}
		}

		/// <summary>
		///     Returns entity name of the license.
		/// </summary>
		public string EntityName
		{
			get
			{
				return _entityName;
			}
		}

		/// <summary>
		///     Returns the machine name where these license routines reside.
		/// </summary>
		public string MachineName
		{
			get
			{
				return _machineName;
			}
		}

		/// <summary>
		///     Returns the client's user name.
		/// </summary>
		public string UserName
		{
			get
			{
				return _userName;
			}
		}

		/// <summary>
		///     Returns the license session id.
		/// </summary>
		public string SessionId
		{
			get
			{
				return _sessionId;
			}
		}

		/// <summary>
		///     Returns license duration. 
		/// </summary>
		public int DurationInSeconds
		{
			get
			{
				return _durationInSeconds;
			}
		}

		/// <summary>
		///     Returns the maximum concurrent licenses.
		/// </summary>
		public int MaxConcurrentCount
		{
			get
			{
				return _maxConcurrentCount;
			}
		}

		/// <summary>
		///     Returns license expiry date.
		/// </summary>
		public ValueType ExpiryDate
		{
			get
			{
				return _expiryDate;
			}
		}

		/// <summary>
		///     Returns the seconds remaining until license/session expires.
		/// </summary>
		public int SecondsRemaining
		{
			get 
			{	
				// Each read calls into the server through the lock and the COM thread, and throws
				// if the handles are not set. The result is not clamped at zero: duration 3600
				// with 3700 elapsed gives -100.
				return (_durationInSeconds - GetElapsedDurationInSeconds());
			}
		}

		/// <summary>
		///     Returns the date/time until license/session expires.
		/// </summary>
		public ValueType ValidUntil
		{
			get 
			{
				// The clock is read before the elapsed-time call, so time spent waiting in that
				// call is not added to the result.
				DateTime now = System.DateTime.Now;
				// Boxes a DateTime, so callers must unbox it as DateTime. With now at 10:00:00,
				// duration 3600 and 3510 elapsed, this gives 10:01:30.
				return now.AddSeconds((double)(_durationInSeconds - GetElapsedDurationInSeconds()));
			}
		}

		/// <summary>
		///     Forcefully try to refresh the license/session.
		/// </summary>
		public Status Refresh()
		{
			// Both handles are checked before the lock is taken, so an uninitialised object throws
			// without queueing any work on the COM thread.
			if (! _salLicence)     throw new InvalidOperationException ("HrsLicense::Refresh failed - License is not initialized correctly");
			if (! _salSession)     throw new InvalidOperationException ("HrsLicense::Refresh failed - Session is not initialized correctly");
		
			// The lock is static, so it serialises calls across every HrsLicense instance, not
			// just this one. Reading _status inside the lock means another thread's call cannot
			// overwrite it between the COM call and the return.
			lock (_syncLock) 
			{
				MtaThread.Execute(Refresh, null);
				return _status;
			}
		}

		/// <summary>
		///     Returns if license is expired.
		/// </summary>
		public bool IsExpired()
		{
			if (! _salLicence)     throw new InvalidOperationException ("HrsLicense::IsExpired failed - License is not initialized correctly");
			if (! _salSession)     throw new InvalidOperationException ("HrsLicense::IsExpired failed - Session is not initialized correctly");

			lock (_syncLock) 
			{
				MtaThread.Execute(IsExpired, null);
				return _isExpired;
			}
		}

		/// <summary>
		///     Returns if server is alive.
		/// </summary>
		public bool IsServerAlive()
		{
			if (! _salLicence)     throw new InvalidOperationException ("HrsLicense::IsServerAlive failed - License is not initialized correctly");
			if (! _salSession)     throw new InvalidOperationException ("HrsLicense::IsServerAlive failed - Session is not initialized correctly");

			lock (_syncLock) 
			{
				MtaThread.Execute(IsServerAlive, null);
				return _isServerAlive;
			}
		}

		/// <summary>
		///     Returns seconds elapsed since license/session acquisition.
		/// </summary>
		/// <remarks>
		///     Server returns seconds remaining (since Windows timestamps cannot be trusted with 
		///     respect to the server timestamps).
		///     
		///     <p> Thus the function here stores seconds remaining temporarily, and subtracts that from
		///         total duration (_durationInSeconds) to arrive at elapsed time.
		///  </remarks>
		public int GetElapsedDurationInSeconds()
		{
			if (! _salLicence)     throw new InvalidOperationException ("HrsLicense::GetElapsedDurationInSeconds failed - License is not initialized correctly");
			if (! _salSession)     throw new InvalidOperationException ("HrsLicense::GetElapsedDurationInSeconds failed - Session is not initialized correctly");

			lock (_syncLock) 
			{
				// The COM side leaves its answer in _elapsedDurationInSeconds; it is read before
				// leaving the lock for the same reason as _status.
				MtaThread.Execute(GetElapsedDurationInSeconds, null);
				return _elapsedDurationInSeconds;
			}
		}
		
		/// <summary>
		///     Explicitly release license/session.
		/// </summary>
		public void Release()
		{
			// If this is the dispose path, it could have released already
			//
			if (! _salLicence || ! _salSession) return;

			// The handle check above runs outside the lock, so two threads can both pass it; the
			// lock still keeps their COM calls from overlapping.
			lock (_syncLock) 
			{
				MtaThread.Execute(Release, null);
			}
		}

		#region Dispose, Destructor, Finalizer
		/// <summary>
		///     Releases the license/session when the object is disposed.
		/// </summary>
		private void ReleaseOnDispose()
		{
			Release();
		}

		/// <summary>
		///     Releases the license/session when the object is finalized.
		/// </summary>
		private void ReleaseOnFinalize()
		{
			Release();
		}

		/// <summary>
		/// Keep disposing and non-disposing work apart: only the disposing branch may touch other
		/// managed objects.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Forcefully release session (which can take several seconds) before getting rid of the memory; the explicit release is  
			// going to mean a blocking call (whereas mananaged destructors aren't deterministic),
			//
			if (disposing)
			{
				try 
				{
					// Release runs first, while both handles are still usable. It uses the shared
					// static lock, so Dispose can block behind another instance's call.
					Release();
				}
				finally
				{
					try 
					{
						// Inside finally, the session is disposed even if Release throws.
						_salSession.Dispose();
					}
					finally
					{
						// The licence is disposed last, and even when disposing the session
						// throws, so no handle is left open.
						_salLicence.Dispose();
					}
				}
			}
			else
			{
				// On the finalizer path the handles are not disposed here, because managed objects
				// this instance references may already have been finalized.
				Release();
			}         
		}
	
		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			// Dispose(true) has already released and disposed both handles, so a later finalizer
			// pass must not release again.
			GC.SuppressFinalize(this);
		}
		#endregion 

		#region private members
		/// <summary>
		///     Shared object for locking.
		/// </summary>
		private static readonly object _syncLock = new object();
		
		/// <summary>
		///     Handle to SAL license wrapper.
		/// </summary>
		/// 
		/// <remarks>
		///     Ref: CLR Via C#, Page 170.
		/// </remarks>
		private readonly msclr.com.LicensePtr _salLicence;

		/// <summary>
		///     Handle to SAL session wrapper.
		/// </summary>
		private readonly msclr.com.SessionPtr _salSession;

		/// <summary>
		///     Entity name of the license.
		/// </summary>
		private string _entityName;

		/// <summary>
		///     Machine name - this could be different than computer name among other scenarios where this client EXE might've
		///     transfered (copied) to a remote share, under the user account running Windows, and executed from another computer.
		/// </summary>
		private string _machineName;

		/// <summary>
		///     Client's user name - this could be different than Windows user name due to similar post-install, remote user scenarios.
		/// </summary>
		private string _userName;

		/// <summary>
		///     Session id of the license.
		/// </summary>
		private string _sessionId;

		/// <summary>
		///     Total duration (in seconds) for which license/session is good until expired.
		/// </summary>
		private int _durationInSeconds;

		/// <summary>
		///     Maximum concurrency allowed.
		/// </summary>
		private int _maxConcurrentCount;

		/// <summary>
		///     Date when the license expires regardless of session validity.
		/// </summary>
		private ValueType _expiryDate;

		/// <summary>
		///     Parsed version of whatever status was returned based on most recently executed license/session API.
		/// </summary>
		private Status _status;

		#region Temporary results returned from various license/session APIs, in convenient bool's
		
		/// <summary>
		///     Is the license expired, for any reason (date, duration, concurrency).
		/// </summary>
		private bool _isExpired;

		/// <summary>
		///     Is the "|" part of the license serial number alive.
		/// </summary>
		private bool _isServerAlive;

		/// <summary>
		///     Number of seconds elapsed since acquisition.
		/// </summary>
		private int _elapsedDurationInSeconds;

		#endregion
		#endregion
	} // End of class HrsLicense
} // End of namespace Valvaren.Hrs.License
