using System;

namespace Valvaren.Hrs.Logging
{
	/// <summary>
	/// An AutoEvent is a helper class.  It "forces" the client to name both the start and end events because it
	/// provides the same event to both the constructor and the Dispose method.  The class automagically logs
	/// the Push and Pop method call.
	/// </summary>
	public abstract class AutoEvent : IDisposable
	{
		/// <summary>
		/// Constructor that is used by a child class to specify the event of the event log.
		/// </summary>
		/// <param name="timedEvent">The general timing event that this auto event is for.</param>
		protected AutoEvent(TimedEvent timedEvent)
		{
			// Events with the same ToString value share one stopwatch, so the text must differ for
			// each distinct timed event.
			var eventKey = timedEvent.ToString();
			if (!PerformanceEvent.Stopwatches.TryGetValue(eventKey, out _stopwatch))
			{
				_stopwatch = new Stopwatch();
				PerformanceEvent.Stopwatches[eventKey] = _stopwatch;
			}

			// The timer starts before the logger is fetched and pushed, so that work counts in the
			// measured time.
			_stopwatch.Start();
			_eventLogger = EventLogger.Instance();
			if(_eventLogger.Enabled)
			{
				// Remembered here so Pop runs only when Push ran, even if Enabled changes before
				// Dispose.
				_eventEnabled = true;
				_eventLogger.Push(timedEvent);
			}
		}

		/// <summary>
		/// Called when the garbage collector finalizes the object.
		/// </summary>
		~AutoEvent()
		{
			//reaching this point implies that we are not going to call dispose.
			//so pass along the good news.
			Dispose(false);
		}

		/// <summary>
		/// Per the dispose pattern, this method calls the true dispose method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Per the dispose pattern, this method handles the cleanup.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if(!_disposed)
			{
				// On the finalizer path nothing is stopped or popped, so an AutoEvent that is
				// never disposed leaves its Push unmatched.
				if(disposing)
				{
					// Stop the timer
					_stopwatch.Stop();
					
					if(_eventEnabled)
					{
						// The Pop method does not use the stopwatch, so use the last tick value.
						_eventLogger.Pop(_stopwatch.LastTicks);
					}
				}

				_disposed = true;
			}
		}

		private IEventLogger _eventLogger;
		private bool _disposed;
		private bool _eventEnabled;
		Stopwatch _stopwatch;
	}
}
