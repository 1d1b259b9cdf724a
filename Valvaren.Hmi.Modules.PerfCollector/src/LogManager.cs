/*
 * Appends timestamped lines to a shared log file, filtered by a threshold read once from
 * PerfCollector.config in the install folder. The singleton creates itself on first access, and
 * its constructor sets the threshold. The threshold stays All when the file or the logging/level
 * element is missing, or when the text is empty or unrecognized, because every failure there is
 * caught. Log drops a message when the threshold is None or the message ranks above it. It then
 * writes under a named mutex, and it catches write and mutex failures instead of passing them to
 * callers.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Threading;
using System.Xml.XPath;

namespace Valvaren.Hmi.Modules.PerfCollector
{
    public class LogManager
    {
        #region Singleton Implementation
        private static LogManager instance;

        public static LogManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LogManager();
                }

                return instance;
            }
        }
        #endregion Singleton Implementation

        /// <summary>
        /// Default threshold; it changes only when the config names a recognized level.
        /// </summary>
        private Level _logLevel = Level.All;

        // Constructor
        private LogManager()
        {
            string path = PerfCollectorHelper.MorpheusInstallPath() + "\\PerfCollector.config";

            try
            {
                XDocument document = XDocument.Load(path);
                if (document == null) return;

                // Reads the text of root/logging/level; a missing element throws into the empty
                // catch, so the threshold stays All.
                string level = document.Root.Element("logging").Element("level").Value;
                if (String.IsNullOrEmpty(level))
                    return;

                // Matching ignores case, so "warn" gives Warn; text that matches no case leaves
                // the default in place.
                switch (level.ToUpperInvariant())
                {
                    case "NONE":
                        _logLevel = Level.None;
                        break;
                    case "FATAL":
                        _logLevel = Level.Fatal;
                        break;
                    case "ERROR":
                        _logLevel = Level.Error;
                        break;
                    case "WARN":
                        _logLevel = Level.Warn;
                        break;
                    case "INFO":
                        _logLevel = Level.Info;
                        break;
                    case "DEBUG":
                        _logLevel = Level.Debug;
                        break;
                    case "ALL":
                        _logLevel = Level.All;
                        break;
                }
            }
            catch
            {
            }
        }

        public void Log(Level level, string logMsg)
        {
            // _logLevel == Level.None -------> return immediately
            if (_logLevel == Level.None)
                return;
    
            try
            {
                // Enum order sets the filter: with threshold Warn (3), Info (4) is dropped and
                // Error (2) is written.
                if (level > _logLevel) 
                    return;

                DateTimeOffset dt = DateTime.Now;
                string message = dt.ToString("yyyy-MM-dd HH:mm:ss:fff") + "  " + level.ToString() + " " + logMsg;

                // A named mutex is visible across processes, so each writer appends one line at a
                // time to the one file; it is released in finally even when the write throws.
                using (Mutex mutex = new Mutex(false, "PerfCollector"))
                {
                    mutex.WaitOne();
                    try
                    {
                        // Opens in append mode and closes after each line, so no file handle is
                        // held between calls.
                        using (StreamWriter sw = new StreamWriter(PerfCollectorHelper.PerfCollectorLogPath(), true))
                        {
                            sw.AutoFlush = true;
                            sw.WriteLine(message);
                        }
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
