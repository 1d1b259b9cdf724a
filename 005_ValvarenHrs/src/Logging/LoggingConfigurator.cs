using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;

namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Provides methods for configuring various aspects of application logging, such as rolling log files.
    /// </summary>
    public static class LoggingConfigurator
    {
        #region Public Methods

        /// <summary>
        /// Moves the logs back by one number, ignoring the backup count.
        /// </summary>
        /// <param name="traceMode">The trace mode containing the trace file location and backup file count.</param>
        public static void RollLogs(TraceMode traceMode)
        {
            // Rolling works on every LogFile member in the trace directory, not only the one
            // currently being written.
            if (traceMode == null)
            {
                throw new ArgumentNullException("traceMode");
            }

            String traceFileLocation = traceMode.TraceFileLocation;
            Int32 backupFiles = traceMode.BackupFiles;

            DirectoryInfo logDirectory = new DirectoryInfo(traceFileLocation);

            // With no directory there is nothing to roll, so it is created, parents first, and the
            // method returns.
            if (!logDirectory.Exists)
            {
                //
                // The trace directory doesn't exist and we are being asked
                // to roll the log files - make sure the log directory
                // exists.
                //
                var directoriesToCreate = GetParentDirectories(logDirectory)
                    .Where(directory => !directory.Exists)
                    .Reverse();

                foreach (var missingDirectory in directoriesToCreate)
                {
                    missingDirectory.Create();
                }

                logDirectory.Create();

                return;
            }

            foreach (LogFile logFile in Enum.GetValues(typeof(LogFile)))
            {
                // Get the current log file and backup file names for this log file.
                //
                String logFileNameBase = GetLogFileNameBase(logFile);

                String currentLogFileName = String.Format(CultureInfo.InvariantCulture, _LogFileNameFormat, logFileNameBase);
                // With backupFiles 3 and base "X" the names are X.log, X.bk1, X.bk2, X.bk3; with 0
                // only X.log is listed.
                var backupLogFileNames = Enumerable.Range(1, backupFiles)
                    .Select(backupNumber => String.Format(CultureInfo.InvariantCulture, _BackupLogFileNameFormat, logFileNameBase, backupNumber));

                var sortedValidLogFileNames = new[] { currentLogFileName }
                    .Concat(backupLogFileNames)
                    .ToArray();

                // Rebuilt for each log file, and not used by the shifting below, which checks each
                // FileInfo directly.
                var existingLogFiles = logDirectory.GetFiles()
                    .ToDictionary(fileInfo => fileInfo.Name, fileInfo => fileInfo);

                //
                // Delete the last log file to make room for the shifted
                // log files.
                //
                FileInfo lastLogFileToDelete = new FileInfo(Path.Combine(
                    logDirectory.FullName,
                    sortedValidLogFileNames.Last()));

                if (lastLogFileToDelete.Exists)
                {
                    lastLogFileToDelete.Delete();
                }

                //
                // Now  loop from right to left to shift the log files over, 
                // increasing the file number.
                //
                for (int logFileIndex = sortedValidLogFileNames.Length - 1; logFileIndex > 0; logFileIndex--)
                {
                    var destinationLogFileName = sortedValidLogFileNames[logFileIndex - 1];
                    var sourceLogFileName = sortedValidLogFileNames[logFileIndex];

                    var sourceLogFile = new FileInfo(Path.Combine(logDirectory.FullName, destinationLogFileName));
                    if (sourceLogFile.Exists)
                    {
                        sourceLogFile.MoveTo(
                            Path.Combine(logDirectory.FullName, sourceLogFileName));
                    }
                }
            }
        }

        /// <summary>
        /// Configures the log4net API for HTF logging.
        /// </summary>
        /// <param name="logFile">The log file to log to.</param>
        /// <param name="traceMode">The trace mode containing the trace file location and trace level.</param>
        public static void Configure(LogFile logFile, TraceMode traceMode)
        {
            if (traceMode == null)
            {
                throw new ArgumentNullException("traceMode");
            }

            // Get the current log4net repository and shut it down to stop all of the appenders.
            //
            var repository = LogManager.GetRepository();
            repository.Shutdown();
            repository.ResetConfiguration();

            // Figure out the log file name.
            //
            String logFileName = Path.Combine(
                Path.GetFullPath(traceMode.TraceFileLocation),
                String.Format(CultureInfo.InvariantCulture, _LogFileNameFormat, GetLogFileNameBase(logFile)));

            // Create an appender that appends to the log file and configure it with our custom layout,
            // then add it to the log4net configuration.
            //
            var appender = new FileAppender
            {
                File = logFileName,
                Layout = new HrsLayout(traceMode.TraceLevel),
                ImmediateFlush = true,
                AppendToFile = true,
                LockingModel = new FileAppender.MinimalLock(),
                Threshold = GetThreshold(traceMode.TraceLevel)
            };

            // Options set via properties take effect only after ActivateOptions.
            appender.ActivateOptions();

            BasicConfigurator.Configure(repository, appender);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the string representation of the log file without the extension.
        /// </summary>
        private static String GetLogFileNameBase(LogFile logFile)
        {
            // Return the value of the LogFileNameBaseAttribute on the LogFile enumeration member.
            //
            return typeof(LogFile).GetField(Enum.GetName(typeof(LogFile), logFile))
                .GetCustomAttributes(typeof(LogFileNameBaseAttribute), false)
                .Cast<LogFileNameBaseAttribute>()
                .Single()
                .FileNameBase;
        }

        /// <summary>
        /// Obtains a lazy sequence containing each parent of the directory.
        /// </summary>
        /// <param name="directory">The directory whose parents should be obtained.</param>
        /// <returns>The parents of the specified directory.</returns>
        private static IEnumerable<DirectoryInfo> GetParentDirectories(DirectoryInfo directory)
        {
            for (directory = directory.Parent; directory != null; directory = directory.Parent)
            {
                yield return directory;
            }
        }

        private static Level GetThreshold(TraceLevel traceLevel)
        {
            // Min throws when no mapping matches, e.g. a trace level of None, since Off maps to a
            // value with no bits.
            return _Log4NetToHrsTraceLevel.Where(pair => (pair.Value & traceLevel) != 0).Min(pair => pair.Key);
        }

        #endregion

        #region Internal Classes

        /// <summary>
        /// Provides the layout for HTF logging files.
        /// </summary>
        private class HrsLayout : LayoutSkeleton
        {
            #region Constructors

            /// <summary>
            /// Creates a <see cref="HrsLayout" /> with the specified trace level.
            /// </summary>
            /// <param name="level">The trace level to that logging should start at.</param>
            public HrsLayout(TraceLevel level)
            {
                _level = level;

                using (var currentProcess = Process.GetCurrentProcess())
                {
                    _processId = currentProcess.Id;
                }

                // Tells log4net this layout does not render exceptions, so the appender writes
                // exception text after each line itself.
                IgnoresException = true;

                // The header records the process start of tracing with the time at construction,
                // not at first write.
                Header = String.Format(CultureInfo.InvariantCulture,
                    "*** Tracing started for process {0} at date/time: {1:M/d/yyyy H:mm:ss}.{2}",
                    _processId,
                    DateTime.Now,
                    Environment.NewLine);
            }

            #endregion

            public override void ActivateOptions()
            { }

            public override void Format(TextWriter writer, LoggingEvent loggingEvent)
            {
                // The indexer throws for any log4net level missing from the map.
                TraceLevel logLevel = _Log4NetToHrsTraceLevel[loggingEvent.Level];
                // Trace levels are combined as flags, so an event is written only when its flag is
                // in the configured set.
                if ((logLevel & _level) == 0)
                {
                    return;
                }

                // Example line: "14:03:07:125 | 4312 |    9 | Error   | text". Ids are padded to
                // 4, the level name to 7.
                writer.WriteLine("{0:HH:mm:ss:fff} | {1,4} | {2,4} | {3,-7} | {4}",
                    loggingEvent.TimeStamp,
                    _processId,
                    Thread.CurrentThread.ManagedThreadId,
                    logLevel.ToString(),
                    loggingEvent.RenderedMessage);
            }

            #region Private Fields

            // Fields containing values loaded from the trace mode parameter.
            private readonly TraceLevel _level;

            // Fields containing cached values for performance reasons.
            private readonly Int32 _processId;

            #endregion
        }

        #endregion

        #region Private Fields

        // The filenames of the log files for HTF.
        private const String _LogFileNameFormat = "{0}.log";
        /// <summary>
        /// Backup files are named like "X.bk2" instead of keeping the .log extension.
        /// </summary>
        private const String _BackupLogFileNameFormat = "{0}.bk{1}";

        // Maps each log4net level to the trace level it is logged under.
        private static readonly IDictionary<Level, TraceLevel> _Log4NetToHrsTraceLevel = new Dictionary<Level, TraceLevel>
        {
            { Level.Off, TraceLevel.None },
            { Level.Emergency, TraceLevel.Error },
            { Level.Fatal, TraceLevel.Error },
            { Level.Alert, TraceLevel.Error },
            { Level.Critical, TraceLevel.Error },
            { Level.Severe, TraceLevel.Error },
            { Level.Error, TraceLevel.Error },
            { Level.Warn, TraceLevel.Warning },
            { Level.Notice, TraceLevel.Service },
            { Level.Info, TraceLevel.Service },
            { Level.Debug, TraceLevel.Debug },
            { Level.Trace, TraceLevel.Debug },
            { Level.Verbose, TraceLevel.Debug },
            { Level.All, TraceLevel.Debug }
        };

        #endregion
    }
}
