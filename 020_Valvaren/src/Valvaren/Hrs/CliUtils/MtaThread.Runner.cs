using System;
using System.Threading;

namespace Valvaren.Hrs.CliUtils
{
	internal partial class MtaThread
	{
		private partial class Runner
		{
			public Runner(WaitCallback callback, bool synchronous)
			{
				_callback = callback;
				_synchronous = synchronous;
				_done = new EventWaitHandle(false, EventResetMode.ManualReset);
			}

			/// <summary>
			/// Without a mode the runner is synchronous.
			/// </summary>
			public Runner(WaitCallback callback)
				: this(callback, true)
			{
			}

			/// <summary>
			/// Runs the callback on the pool thread, keeps its exception for Run to rethrow, and
			/// signals _done in every case.
			/// </summary>
			private void CallbackMethod(object state)
			{
				try
				{
					_callback(state);
				}
				catch (Exception exception)
				{
					_exception = exception;
				}
				finally
				{
					_done.Set();
				}
			}
		}
	}
}
