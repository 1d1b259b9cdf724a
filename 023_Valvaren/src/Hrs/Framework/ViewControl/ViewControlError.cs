using System;
using log4net;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.ViewControl
{
	public class ViewControlError
	{
		public void LogAndCatchNonCriticalExceptions(System.Action action)
		{
			// If we are already in the exception state, don't do anything, because we don't
			// want to propagate further.
			if (_exceptionDuringUpdate.Value != null)
			{
				return;
			}

			try
			{
				action();
			}
			catch (Exception ex)
			{
 				// Critical exceptions are logged as fatal and rethrown, and all others are
 				// swallowed after logging.
 				if (ExceptionHelpers.IsCritical(ex))
				{
					_Log.Fatal(ex);
					throw;
				}

				_Log.Error(ex);

				// Assume control has this state's contents, and handles extraction and propagation
				// of the error.
				if (_exceptionDuringUpdate.Value == null)
				{
					_exceptionDuringUpdate.Value = ex;
				}
			}	
		}

		/// <summary>
		/// Returns defaultOnError when the computation throws a non-critical exception or is
		/// skipped because an earlier error is recorded.
		/// </summary>
		public TReturn LogAndCatchNonCriticalExceptions<TReturn>(Func<TReturn> computation, TReturn defaultOnError)
		{
			TReturn value = defaultOnError;
			LogAndCatchNonCriticalExceptions(
				() => { value = computation(); });

			return value;
		}

		public IReadOnlyState<Exception> ExceptionDuringUpdate
		{
			get { return _exceptionDuringUpdate; }
		}

		/// <summary>
		/// Holds only the first error; it starts out null, meaning no error.
		/// </summary>
		private readonly IReadWriteState<Exception> _exceptionDuringUpdate = new ThreadSafeReadWriteState<Exception>(null);
		private static readonly ILog _Log = LogManager.GetLogger(typeof(ViewControlError));
	}
}
