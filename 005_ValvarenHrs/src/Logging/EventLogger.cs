/*
 * Records nested timing events as XML fragments into a per-thread log file, and reports frame-rate
 * statistics through log4net at intervals. Instance() gives each thread its own logger. Turning
 * Enabled on rolls older files aside, opens a new file and writes two info events. Push opens a
 * timed event and Pop closes it, while Add records a leaf event. A child event is attached to its
 * open parent, and only a finished outermost event is serialized and written.
 * LogCurrentFrameDuration is meant to be called once per update cycle and feeds a MinAvgMax.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using log4net;

namespace Valvaren.Hrs.Logging
{
	public class EventLogger : IEventLogger, IDisposable
	{
		/// <summary>
		/// Default for Enabled on each logger that Instance() creates later; changing it leaves
		/// loggers that already exist as they are.
		/// </summary>
		public static volatile bool s_enabled = false;
		private const string _LogFileExtension = ".log";
		private const string _LogBackupFileExtensionFormat = ".bk{0}";
		private static readonly TimeSpan _LogFramesPerSecondEvery = TimeSpan.FromSeconds(10.0);
		private const int _MaxNumberOfBackupLogFilesToKeep = 5;
		private static volatile int _eventLogsCreatedInstanceCount = 0;
		private static readonly ILog _Log = LogManager.GetLogger(typeof(EventLogger));

		/// <summary>
		/// Every thread gets its own logger, but _firstTimestamp below is shared, so ticks since
		/// start on all threads count from the same moment.
		/// </summary>
		[ThreadStatic]
		private static EventLogger _eventLogger = null;
		private static long _firstTimestamp = long.MinValue;

		private long _baseTimeStamp;
		private string _baseLogName;
		private Stopwatch _stopwatchBetweenUpdateCycles;
		private Stopwatch _stopwatchSinceLastFPSLog;
		private MinAvgMax _framesPerSecond = new MinAvgMax();

		private bool _enabled;
		private Stack<TimedEvent> _eventStack;
		private Stopwatch _stopwatchSinceLastEvent;
		private XmlWriter _logWriter;

		private bool _disposed;

		private EventLogger(long baseTimeStamp)
		{
			_baseTimeStamp = baseTimeStamp;
			// Interlocked.Increment numbers loggers across threads so file names differ; e.g. the
			// second logger, on a thread named Render, is named perfeventRender_2.
			int logInstanceNumber = Interlocked.Increment(ref _eventLogsCreatedInstanceCount);
			_baseLogName = String.Format(CultureInfo.InvariantCulture,
										"{0}{1}_{2}", "perfevent", Thread.CurrentThread.Name, logInstanceNumber);
		}

		~EventLogger()
		{
			Dispose(false);
		}

		public static EventLogger Instance()
		{
			// The first call on any thread fixes the base timestamp, and later threads reuse it.
			if (_firstTimestamp == long.MinValue)
			{
				_firstTimestamp = Stopwatch.GetTimestamp();
			}
			if (_eventLogger == null)
			{
				_eventLogger = new EventLogger(_firstTimestamp);
				_eventLogger.Enabled = s_enabled;
			}
			return _eventLogger;
		}

		public void LogCurrentFrameDuration()
		{
			// The first call only starts the timers, because there is no earlier cycle to measure.
			if (_stopwatchBetweenUpdateCycles == null)
			{
				_stopwatchBetweenUpdateCycles = Stopwatch.StartNew();
				_stopwatchSinceLastFPSLog = Stopwatch.StartNew();
				return;
			}
			else
			{
				_stopwatchBetweenUpdateCycles.Stop();
				double seconds = _stopwatchBetweenUpdateCycles.Elapsed.TotalSeconds;
				// A zero interval is skipped to avoid dividing by zero; a 0.02 s cycle adds 50 to
				// the statistics.
				if (seconds > 0)
				{
					_framesPerSecond = _framesPerSecond.AddValue(1 / seconds);
				}
				_stopwatchBetweenUpdateCycles.Reset();
				_stopwatchBetweenUpdateCycles.Start();
			}

			// About every 10 s the statistics are logged and then started afresh, so each report
			// covers only its own window.
			if (_stopwatchSinceLastFPSLog.Elapsed >= _LogFramesPerSecondEvery)
			{
				LogFramesPerSecond();
				_stopwatchSinceLastFPSLog.Reset();
				_stopwatchSinceLastFPSLog.Start();
				_framesPerSecond = new MinAvgMax();
			}
		}

		public void LogFramesPerSecond()
		{
			_Log.InfoFormat("Frames per second over last {0:F1}s: {1}", 
							_stopwatchSinceLastFPSLog.Elapsed.TotalSeconds,
							_framesPerSecond);
		}

		/// <summary>
		/// Push and Pop must be paired on the same logger, and the stack exists only while enabled.
		/// </summary>
		public void Push(TimedEvent eventToPush)
		{
			if (!_enabled)
			{
				return;
			}

			// Set ticksSinceLast
			eventToPush.TicksSinceLast = GetTicksSinceLastEventAndRestart();

			// Set ticksSinceStart
			long timestamp = Stopwatch.GetTimestamp();
			eventToPush.TicksSinceStart = timestamp - _baseTimeStamp;

			// Add this event as a sub-event of the parent if there's a parent
			if (_eventStack.Count > 0)
			{
				// The child joins the parent's Events list now, so its data goes out when the
				// outermost parent is written.
				_eventStack.Peek().Events.Add((PerformanceEvent)eventToPush);
			}
			_eventStack.Push(eventToPush);
		}

		public void Pop(long elapsedTicks)
		{
			if (!_enabled)
			{
				return;
			}

			// Get the top item
			TimedEvent top = _eventStack.Pop();
			top.ElapsedTicks = elapsedTicks;

			// Nested events are never written on their own; they are serialized inside their root.
			if (_eventStack.Count == 0)
			{
				// If there's no parent then we can write it out immediately
				WriteEventToLog(top);
			}
		}

		public void Add(PerformanceEvent eventToAdd)
		{
			if (!_enabled)
			{
				return;
			}

			// Set ticksSinceLast
			eventToAdd.TicksSinceLast = GetTicksSinceLastEventAndRestart();

			// Set ticksSinceStart
			long timestamp = Stopwatch.GetTimestamp();
			eventToAdd.TicksSinceStart = timestamp - _baseTimeStamp;

			// Add this event as a sub-event of the parent if there's a parent
			if (_eventStack.Count > 0)
			{
				_eventStack.Peek().Events.Add(eventToAdd);
			}
			else
			{
				// If there's no parent then we can write it out immediately
				WriteEventToLog(eventToAdd);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				if (_enabled)
				{
					try
					{
						// Each enable opens a new file, after rolling any earlier file to a
						// backup.
						_logWriter = CreateLogWriter();
					}
					catch (IOException ex)
					{
						_Log.Error(ex);
						_Log.Error(string.Format(CultureInfo.InvariantCulture,
												"Error opening {0}, disabling event logging",
												_baseLogName + _LogFileExtension));

						// IOException turns logging off quietly. Other exceptions also turn it off, then propagate.
						_enabled = false;
					}
					catch (Exception)
					{
						_enabled = false;
						CleanUp();
						throw;
					}
				}

				if (_enabled)
				{
					_eventStack = new Stack<TimedEvent>();
					_stopwatchSinceLastEvent = new Stopwatch();
					_stopwatchSinceLastEvent.Start();

					// These two info events let a reader turn tick counts into seconds and
					// wall-clock time; Add writes them at once because the stack is empty.
					Add(new InfoEvent(InfoEventId.TimerTickFrequency, StopwatchBase.Frequency.ToString(CultureInfo.InvariantCulture)));
					Add(new InfoEvent(InfoEventId.CurrentDateTimeInTicks, DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture)));
				}
				else
				{
					CleanUp();
				}
			}
		}

		private XmlWriter CreateLogWriter()
		{
			string logPath = ApplicationLogSettings.TraceMode.Value.TraceFileLocation + "\\" + _baseLogName;
			RollFile(logPath, null);

			// FileMode.Create truncates the file, and FileShare.Read lets other processes read the
			// log while it is written.
			FileStream fileStream = File.Open(logPath + _LogFileExtension,
												FileMode.Create, FileAccess.Write, FileShare.Read);
			try
			{
				// Fragment conformance allows many root elements, one per written event, and
				// CloseOutput makes closing the writer close the file too.
				XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
				{
					CloseOutput = true,
					ConformanceLevel = ConformanceLevel.Fragment,
					Indent = true
				};

				return XmlWriter.Create(fileStream, xmlWriterSettings);
			}
			catch (Exception)
			{
				// If the writer cannot be created, the stream is closed here because nothing else
				// owns it yet.
				fileStream.Close();
				throw;
			}
		}

		/// <summary>
		/// Shifts backups up by one, deepest first; with .log, .bk1 and .bk2 present, .bk2 becomes
		/// .bk3, then .bk1 becomes .bk2, then .log becomes .bk1.
		/// </summary>
		private void RollFile(string baseFilename, int? number)
		{
			string extension = (number == null) ? _LogFileExtension : string.Format(CultureInfo.InvariantCulture, _LogBackupFileExtensionFormat, number);
			FileInfo originalFile = new FileInfo(baseFilename + extension);
			if (!originalFile.Exists)
			{
				return;
			}

			// A file already at .bk5 is deleted instead of moved, so at most five backups remain.
			if (number != null && number >= _MaxNumberOfBackupLogFilesToKeep)
			{
				originalFile.Delete();
				return;
			}

			int newNumber = number == null ? 1 : (int)number + 1;
			FileInfo newFile = new FileInfo(baseFilename + string.Format(CultureInfo.InvariantCulture, _LogBackupFileExtensionFormat, newNumber));
			if (newFile.Exists)
			{
				RollFile(baseFilename, newNumber);
			}

			originalFile.MoveTo(newFile.FullName);
		}

		private long GetTicksSinceLastEventAndRestart()
		{
			// The first event after enabling measures from the moment Enabled was set.
			_stopwatchSinceLastEvent.Stop();
			long durationInTicksSincePreviousEvent = _stopwatchSinceLastEvent.ElapsedTicks;
			_stopwatchSinceLastEvent.Reset();
			_stopwatchSinceLastEvent.Start();
			return durationInTicksSincePreviousEvent;
		}

		private void WriteEventToLog(PerformanceEvent eventToWrite)
		{
			// Serialize the event to an XML string
			MemoryStream ms = new MemoryStream();
			eventToWrite.Serialize(ms);
			ms.Seek(0, SeekOrigin.Begin);

			// Read the serialized event and write it to the log
			XmlReader reader = XmlReader.Create(ms);
			// MoveToContent skips any prolog or whitespace, so only the event's element is copied
			// into the fragment log.
			reader.MoveToContent();
			_logWriter.WriteRaw(reader.ReadOuterXml());

			// newline
			_logWriter.WriteWhitespace(Environment.NewLine);

			// flush
			_logWriter.Flush();

			// clean up
			ms.Dispose();
		}

		[SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "cleanup surpassed by finalizer")]
		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				// The finalizer passes false and skips CleanUp, because the writer and stopwatch
				// it would touch may already have been finalized.
				if (disposing)
				{
					CleanUp();
				}
			}

			_disposed = true;
		}

		/// <summary>
		/// Each part is checked for null, so a repeat call after disabling or disposing does
		/// nothing more.
		/// </summary>
		private void CleanUp()
		{
			_eventStack = null;

			if (_stopwatchSinceLastEvent != null)
			{
				_stopwatchSinceLastEvent.Stop();
				_stopwatchSinceLastEvent = null;
			}

			if (_logWriter != null)
			{
				_logWriter.Close();
				_logWriter = null;
			}
		}
	}
}
