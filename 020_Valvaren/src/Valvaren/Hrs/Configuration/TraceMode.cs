/*
 * Holds trace settings (a level, a backup file count and a log location) that are fixed at
 * construction and exposed only through read-only properties.
 */
using System;

namespace Valvaren.Hrs.Configuration
{
    [Serializable]
    public class TraceMode
    {
        private string _logFileLocation;
        private int _numberOfBackupFiles;
        private TraceLevel _traceLevel;

        /// <summary>
        /// Stores the arguments as given: a null location or a negative count is not rejected.
        /// </summary>
        public TraceMode(TraceLevel traceLevel, int numberOfBackupFiles, string logFileLocation)
        {
            this._traceLevel = traceLevel;
            this._numberOfBackupFiles = numberOfBackupFiles;
            this._logFileLocation = logFileLocation;
        }

        public TraceMode()
        {
            // The default combines Error, Warning and Service with bitwise OR, uses a relative
            // path to the current directory and keeps 10 backup files.
            _traceLevel = TraceLevel.Error | TraceLevel.Warning | TraceLevel.Service;
            _logFileLocation = ".\\";
            _numberOfBackupFiles = 10;
        }

        public TraceLevel Level
        {
            get { return _traceLevel; }
        }        

        public int NumberOfBackupFiles
        {
            get { return _numberOfBackupFiles; }
        }

        public string LogFileLocation
        {
            get { return _logFileLocation; }
        }   
    }
}
