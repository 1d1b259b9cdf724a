using System;
namespace Valvaren.Hrs.Logging
{
    /// <summary>
    /// Read by LoggingConfigurator on LogFile enum members; each member must carry exactly one, or
    /// name lookup throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class LogFileNameBaseAttribute : Attribute
    {
        /// <summary>
        /// Creates an attribute with the base name of the log file.
        /// </summary>
        /// <param name="fileNameBase">The name of the log file without extensions.</param>
        public LogFileNameBaseAttribute(String fileNameBase)
        {
            // Empty names are rejected too, since "" would give a log file named only ".log".
            if (String.IsNullOrEmpty(fileNameBase))
            {
                throw new ArgumentNullException("fileNameBase");
            }

            FileNameBase = fileNameBase;
        }

        /// <summary>
        /// Gets the base name of the log file.
        /// </summary>
        public String FileNameBase { get; private set; }
    }
}
