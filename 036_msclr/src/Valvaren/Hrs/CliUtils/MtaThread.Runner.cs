using System;
using System.Threading;

namespace Valvaren.Hrs.CliUtils
{
	internal partial class MtaThread
	{
		private partial class Runner
		{
			/// <summary>
			/// Without the flag the run is synchronous, as Execute(callback) and Execute(callback, state) are.
			/// </summary>
			public Runner(WaitCallback callback) : this(callback, true)
			{
			}

			public Runner(WaitCallback callback, bool synchronous)
			{
				_callback = callback;
				_synchronous = synchronous;
				_done = new EventWaitHandle(false, EventResetMode.ManualReset);
			}

			/// <summary>
			/// Runs on the pool thread in synchronous mode: keeps the callback's exception for Run to rethrow,
			/// and signals _done whether or not the callback threw.
			/// </summary>
			private void CallbackMethod(object state)
			{
				try
				{
					_callback(state);
				}
				catch (Exception ex)
				{
					_exception = ex;
				}
				finally
				{
					_done.Set();
				}
			}
		}
	}
}
