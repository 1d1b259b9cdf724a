using System;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.License
{
	public partial class HrsLicense
	{
		/// <summary>
		///     An empty licence, to be filled in by HrsLicenseServer.TryAcquireLicence.
		/// </summary>
		public HrsLicense()
		{
			_salLicence = new msclr.com.LicensePtr();
			_salSession = new msclr.com.SessionPtr();
			_status = Status.Unknown;
		}

		/// <summary>
		///     Takes the licence and session the server granted; each pointer brings the
		///     reference it holds.
		/// </summary>
		internal unsafe void Acquired(SAL.ISalLicense* licence, SAL.IValvaRenSalSession* session, string entityName, string machineName, string userName, int durationInSeconds, Status status)
		{
			_salLicence.Attach(licence);
			_salSession.Attach(session);
			_entityName = entityName;
			_machineName = machineName;
			_userName = userName;
			_durationInSeconds = durationInSeconds;
			_status = status;
		}

		#region Calls run on the MTA thread (results left in the fields)

		private unsafe void Refresh(object _)
		{
			SAL.ISalLicense* licence = _salLicence.GetInterface();
			try
			{
				uint salStatus = 0;
				_status = licence->Refresh(&salStatus) == 0 ? StatusFromSalStatus(salStatus) : Status.Unknown;
			}
			finally
			{
				Marshal.Release(new IntPtr(licence));
			}
		}

		private unsafe void IsExpired(object _)
		{
			SAL.ISalLicense* licence = _salLicence.GetInterface();
			try
			{
				bool isExpired = true;
				// A licence the server cannot answer for counts as expired.
				_isExpired = licence->IsExpired(&isExpired) != 0 || isExpired;
			}
			finally
			{
				Marshal.Release(new IntPtr(licence));
			}
		}

		private unsafe void IsServerAlive(object _)
		{
			SAL.ISalLicense* licence = _salLicence.GetInterface();
			try
			{
				bool isAlive = false;
				_isServerAlive = licence->IsServerAlive(&isAlive) == 0 && isAlive;
			}
			finally
			{
				Marshal.Release(new IntPtr(licence));
			}
		}

		/// <summary>
		///     The server gives the seconds remaining; elapsed is the duration less those. When
		///     the server cannot answer, the whole duration counts as elapsed.
		/// </summary>
		private unsafe void GetElapsedDurationInSeconds(object _)
		{
			SAL.ISalLicense* licence = _salLicence.GetInterface();
			try
			{
				int secondsRemaining = 0;
				_elapsedDurationInSeconds = licence->GetSecondsRemaining(&secondsRemaining) == 0 ? _durationInSeconds - secondsRemaining : _durationInSeconds;
			}
			finally
			{
				Marshal.Release(new IntPtr(licence));
			}
		}

		/// <summary>
		///     Gives the licence back and lets go of both handles, so the object cannot be used
		///     again.
		/// </summary>
		private unsafe void Release(object _)
		{
			SAL.ISalLicense* licence = _salLicence.GetInterface();
			try
			{
				uint salStatus = 0;
				licence->Release(&salStatus);
				_status = Status.Released;
			}
			finally
			{
				Marshal.Release(new IntPtr(licence));
				_salLicence.Release();
				_salSession.Release();
			}
		}

		#endregion
	}
}
