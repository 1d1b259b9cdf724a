/*
 * Finds the uploader executable for the Hmi client. It loads the "HmiWebService" configuration
 * file, reads its list of client install folders at user level, and keeps the first folder that
 * contains the uploader executable. A failure during the lookup is logged rather than thrown. When
 * no folder matches, UploaderPath stays empty, IsUploaderAvailable is false, and a warning is
 * logged.
 */
using System;
using System.IO;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    public class HmiConfigurationSettings
    {
        public HmiConfigurationSettings()
        {
            HrsConfiguration.Instance.LoadConfigurationFile(HmiSettingsConfigurationGroup.ConfigurationFile);
            try
            {
                string[] clientInstallFolders;

                HrsConfiguration.Instance.TryGetConfigVectorString(
                    HmiSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
                    HmiSettingsConfigurationGroup.ClientInstallFolders, out clientInstallFolders);

                // The path starts empty, so IsUploaderAvailable is false unless a folder below
                // contains the executable.
                UploaderPath = String.Empty;
                foreach (var installFolder in clientInstallFolders) {
                    string drive = Path.GetPathRoot(installFolder);
                    // Path.GetPathRoot returns an empty string for a relative path, and such a
                    // folder is placed under the root of the system drive. For example,
                    // "Valvaren\Client" becomes "C:\Valvaren\Client" when the system directory is
                    // "C:\Windows\system32". A path with any root, even just "\", is used as
                    // given.
                    if (drive.Length == 0)
                    {
                        //relative folder , assume the same drive where windows is installed
                        drive = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), installFolder);
                    }
                    else
                    {
                        drive = installFolder;
                    }
                    // The executable name is appended to the folder, giving for example
                    // "C:\Valvaren\Client\Valvaren.Hmi.Uploader.Process.exe".
                    drive = Path.Combine(drive, UploaderExe);
                    if (File.Exists(drive)) {
                        UploaderPath = drive;
                        // The first existing match wins, so the order of folders in the
                        // configuration decides which uploader is used.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error("Failed to get UploaderPath", e);
            }

            if (!IsUploaderAvailable)
            {
                _log.WarnFormat(
    "Could not find an Uploader in any of the folders specified by the cfg. variable {0} in cfg. file {1}",
    HmiSettingsConfigurationGroup.ClientInstallFolders, HmiSettingsConfigurationGroup.ConfigurationFile);
            }

        }

        public bool IsUploaderAvailable
        {
            get
            {
                // Availability is derived from the path length alone; the file is not checked
                // again after construction.
                return UploaderPath.Length > 0;
            }
        }

        public string UploaderPath { get; private set; }

        static string UploaderExe = "Valvaren.Hmi.Uploader.Process.exe";

        private static ILog _log = LogManager.GetLogger(typeof(HmiConfigurationSettings));
    }

    /// <summary>
    /// Configuration constants for IM parameters
    /// </summary>
    public class HmiSettingsConfigurationGroup
    {
        public static String ConfigurationFile
        {
            get
            {
                return "HmiWebService"; 
            }
        }

        public static String ClientInstallFolders
        {
            get
            {
                return  "ClientInstallFolders";
            }
        }
    }

}
