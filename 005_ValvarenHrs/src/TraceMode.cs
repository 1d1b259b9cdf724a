/*
 * Describes tracing settings as a data contract: which TraceLevel flags are on, how many backup
 * files to keep and where trace files are written. The parameterless constructor combines the
 * Error, Warning and Service flags with 10 backups and a relative path, and nothing changes the
 * values after construction.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs {
    [DataContract(Namespace = "http://www.mig.example/Valvaren.Hrs/2009/08")]
    public class TraceMode : IExtensibleDataObject {

        public TraceMode()
            : this(TraceLevel.Error | TraceLevel.Warning | TraceLevel.Service, 10, ".\\") {
        }

        public TraceMode(TraceLevel traceLevel, int numberOfBackupFiles, string traceFileLocation) {

            // Zero backups is accepted; only a negative count throws.
            if (numberOfBackupFiles < 0) { throw new ArgumentOutOfRangeException("numberOfBackupFiles", "must be positive"); }
            if (traceFileLocation == null) { throw new ArgumentNullException("traceFileLocation"); }

            this._traceLevel = traceLevel;
            this._numberOfBackupFiles = numberOfBackupFiles;
            this._traceFileLocation = traceFileLocation;
        }

        public TraceLevel TraceLevel {
            get { return _traceLevel; }
        }

        public int BackupFiles {
            get { return _numberOfBackupFiles; }
        }

        public string TraceFileLocation {
            get { return _traceFileLocation; }
        }

        private ExtensionDataObject _extensionDataObject;

        public ExtensionDataObject ExtensionData {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// The serialized members are the readonly fields themselves. DataContractSerializer writes
        /// them directly without running a constructor, so the argument checks above apply only to
        /// objects built in code.
        /// </summary>
        [DataMember(Name = "TraceLevel")]
        readonly     TraceLevel                                _traceLevel;
        [DataMember(Name = "BackupFiles")]
        readonly     int                                _numberOfBackupFiles;
        [DataMember(Name = "TraceFileLocation")]
        readonly     string                                _traceFileLocation;
    }
}
