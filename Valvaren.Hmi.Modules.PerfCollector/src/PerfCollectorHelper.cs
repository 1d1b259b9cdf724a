using System;
using System.Linq;
using Valvaren.Hmi.PerfCollectorServ.Contracts;
using System.IO;
using System.Linq.Expressions;

namespace Valvaren.Hmi.Modules.PerfCollector
{
    public class PerfCollectorHelper
    {
        public static string CreateTransactionID(PCTranType tranType)
        {
            DateTimeOffset dt = DateTimeOffset.Now;
            string workstationID = PerfCollectorHelper.WID();
            // The ID is the workstation ID, an underscore, then a 15-digit local timestamp down to
            // the millisecond.
            return workstationID + "_" + dt.ToString("yyMMddHHmmssfff");
        }

        /// <summary>
        /// The install folder is taken to be the parent of the RENTERIX_LOG_PATH folder. This throws if
        /// the variable is unset.
        /// </summary>
        public static string MorpheusInstallPath()
        {
            return (new DirectoryInfo(AppLogPath()).Parent.FullName);
        }

        /// <summary>
        /// Returns value of RENTERIX_LOG_PATH environment variable
        /// </summary>
        public static string AppLogPath()
        {
            string logPath = System.Environment.GetEnvironmentVariable("RENTERIX_LOG_PATH");

            return logPath;
        }

        /// <summary>
        /// Returns the first WID in version folder. If there is none return computerName
        /// </summary>
        public static string WID()
        {
            // If several .wid files exist, directory listing order decides which one is used.
            string[] paths = Directory.GetFiles(PerfCollectorHelper.MorpheusInstallPath(), "*.wid");
            string wid;
            if (paths.Count() >= 1)
            {
                wid = Path.GetFileNameWithoutExtension(paths[0]);
            }
            else
            {
                wid = System.Environment.MachineName;
            }

            return wid;
        } 

        public static string PerfCollectorLogPath ()
        {
            return AppLogPath() + "\\" + WID() + "_PerfCollector.log";
        }
    }
}
