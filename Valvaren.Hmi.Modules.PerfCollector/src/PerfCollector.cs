/*
 * Client side of a performance collector service, reached over WCF. Start is meant to run first:
 * it removes a leftover ready file and, in the login process or a test runner, launches the
 * collector executable. Connect waits for the ready file to appear, then creates a proxy in
 * _channel, which the transaction methods in the other partial file also use. Disconnect closes
 * that proxy, Terminate asks the service to stop and then kills the collector process, and
 * SetTraceLevel forwards a level string. Start, Connect, Disconnect, Terminate and SetTraceLevel
 * catch exceptions and log them through LogManager.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using Valvaren.Hmi.PerfCollectorServ.Contracts;

namespace Valvaren.Hmi.Modules.PerfCollector
{
    public partial class PerfCollector
    {
        /// <summary>
        /// Process name that, matched case-insensitively in Start, launches the collector.
        /// </summary>
        private const string CafLogin = "RenterixCafLogin";
        /// <summary>
        /// Name with a leading backslash, appended to AppLogPath; Connect waits for this file to
        /// exist, and Start deletes any copy left from an earlier run.
        /// </summary>
        public string RenterixPerfCollectorCreated = @"\RenterixPerfCollectorCreated";
        /// <summary>
        /// Executable name with a leading backslash, appended to the install folder when Start
        /// launches the collector.
        /// </summary>
        private const string RenterixPerfCollector = @"\RenterixPerfCollector";
        /// <summary>
        /// Under Mono, which has no named pipes, the collector's net.tcp address that Connect uses:
        /// the appSettings key RenterixPerfCollectorUri.
        /// </summary>
        public string RenterixPerfCollectorUri = System.Configuration.ConfigurationManager.AppSettings["RenterixPerfCollectorUri"];

        /// <summary>
        /// Null until Connect succeeds and again after Disconnect; each service call checks it and
        /// does nothing while it is null.
        /// </summary>
        IPerfCollectorService _channel;

        static PerfCollector _instance;
        /// <summary>
        /// Holds the process Start launched, if any.
        /// </summary>
        Process _RenterixPerfCollectorProc;

        private PerfCollector() { }

        /// <summary>
        /// PerfCollector Singleton Instance
        /// </summary>
        public static PerfCollector Instance()
        {
            if (null == _instance)
                _instance = new PerfCollector();

            return _instance;
        }

        #region Public method

        /// <summary>
        /// call this method before everything else
        /// </summary>
        public void Start()
        {
            try
            {
                LogManager.Instance.Log(Level.Debug, "Entering Start()");

                // delete lock file
                string fileName = PerfCollectorHelper.AppLogPath() + RenterixPerfCollectorCreated;
                if (File.Exists(fileName))
                {
                    FileInfo aFile = new FileInfo(fileName);
                    // The watcher is created before the delete so that a deletion still pending at
                    // the second File.Exists can be awaited; WaitForChanged blocks with no timeout
                    // until the Deleted event.
                    var watcher = new FileSystemWatcher(aFile.Directory.FullName, aFile.Name);

                    File.Delete(fileName);
                    if (File.Exists(fileName))
                    {
                        watcher.WaitForChanged(WatcherChangeTypes.Deleted);
                    }
                }

                // ProcessName has no extension, so the comparisons below match the executable's
                // base name.
                var process = Process.GetCurrentProcess().ProcessName;

                // Only a process named RenterixCafLogin, or Test below, launches the collector
                // executable. Any other process relies on one that is already running.
                if (process.Equals(CafLogin, StringComparison.InvariantCultureIgnoreCase))
                {
                    string RenterixPerfCollectorPath = PerfCollectorHelper.MorpheusInstallPath() + RenterixPerfCollector;
                    _RenterixPerfCollectorProc = Process.Start(RenterixPerfCollectorPath);
                }

                // for UnitTest
                if (process.Equals("Test", StringComparison.InvariantCultureIgnoreCase))
                {
                    string projectLocation = Assembly.GetExecutingAssembly().Location;
                    int moduleFolderIndex = projectLocation.IndexOf("Main\\");

                    if (moduleFolderIndex >= 0)
                    {
                        // Builds the Debug build path from the first "Main\" in the assembly path,
                        // e.g. C:\src\Main\X\bin\Test.dll gives
                        // C:\src\Main\PerfCollectorService\RenterixPerfCollector\bin\Debug\RenterixPerfCollector.exe.
                        string RenterixPerfCollectorPath = projectLocation.Substring(0, moduleFolderIndex) + "Main\\PerfCollectorService\\RenterixPerfCollector\\bin\\Debug\\RenterixPerfCollector.exe";
                        _RenterixPerfCollectorProc = Process.Start(RenterixPerfCollectorPath);
                    }
                    else
                    {
                        LogManager.Instance.Log(Level.Error, "Main folder not found");
                    }
                }

            }
            catch (System.Exception ex)
            {
                // A failed launch, such as a missing executable, is only logged; Connect will then
                // time out waiting for the ready file.
                LogManager.Instance.Log(Level.Error, ex.Message);
            }
        }
        
        /// <summary>
        /// Returns false if the user-level RenterixPerfCollectorEnabled variable is "No" in any case,
        /// even when a channel already exists. It also returns false when the ready file never
        /// appears. Otherwise an existing channel is reused.
        /// </summary>
        public bool Connect()
        {
            try
            {
                string enabledStr = string.Empty;
                // Reads only the user-scope value, not a value set in this process's environment.
                enabledStr = System.Environment.GetEnvironmentVariable("RenterixPerfCollectorEnabled", EnvironmentVariableTarget.User);
                LogManager.Instance.Log(Level.Debug, "enabledStr = " + enabledStr);
                if (!String.IsNullOrEmpty(enabledStr) && String.Equals("No", enabledStr, StringComparison.InvariantCultureIgnoreCase))
                    return false;

                if (_channel != null)
                    return true;

                bool processReady = false;

                int count = 0;
                // Polls at most 50 times, 200 ms apart, about ten seconds in all; count rises only
                // on a miss, so it counts failed checks.
                while ((processReady == false) && count < 50)
                {
                    string fileName = PerfCollectorHelper.AppLogPath() + RenterixPerfCollectorCreated;
                    if (System.IO.File.Exists(fileName))
                    {
                        processReady = true;
                        LogManager.Instance.Log(Level.Debug, "RenterixPerfCollector process created");
                    }
                    else
                    {
                        LogManager.Instance.Log(Level.Debug, "count = " + ++count);
                        System.Threading.Thread.Sleep(200);
                    }
                }

                if (processReady == false)
                {
                    // Sends the timeout to the catch below, which logs the message and returns
                    // false.
                    throw new Exception("Process cannot be created");
                }

                    
                // Named pipe with no security on the local machine; it is built even when the Mono
                // branch below returns first.
                NetNamedPipeBinding binding =
                    new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                EndpointAddress endpointAddress =
                    new EndpointAddress("net.pipe://localhost/RenterixPerfCollector");

                // On Mono the net.tcp address comes from appSettings; if that key is missing, the
                // EndpointAddress constructor throws and Connect returns false.
                if (Valvaren.Hrs.Framework.Services.VolumeServiceHelpers.IsMono)
                {
                    _channel = ChannelFactory<IPerfCollectorService>.CreateChannel(new NetTcpBinding(SecurityMode.None), new EndpointAddress(RenterixPerfCollectorUri));
                    return true;
                }

                // CreateChannel does not contact the service, so true means only that a proxy
                // exists; an absent collector shows up on the first call.
                _channel = ChannelFactory<IPerfCollectorService>.CreateChannel(binding, endpointAddress);

                return true;
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, ex.Message);
                return false;
            }
        }

        public void Disconnect()
        {
            if (_channel == null)
                return;

            // need to check for channel state, because RenterixPerfCollector can be terminated by another remote user
            try
            {
                // The proxy from ChannelFactory also implements IClientChannel, which exposes
                // State and Close.
                IClientChannel channel = (IClientChannel)_channel;

                // Close is tried only on an opened channel; a faulted or already closed proxy is
                // just dropped.
                if (channel.State == CommunicationState.Opened)
                    channel.Close();

                _channel = null;
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, ex.Message);
            }
        }

        public void Terminate()
        {
            try
            {
                if (_channel == null)
                    return;

                // call PerfCollectorService
                _channel.Terminate();
            }
            catch (CommunicationException)
            {
                // this means the process was terminated by someone else
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, "In Terminate: " + ex.Message);
            }
            finally
            {
                // Runs even when no channel exists or the service call failed, and kills only the
                // first process named RenterixPerfCollector, whoever started it.
                Process[] processesByName = Process.GetProcessesByName("RenterixPerfCollector");
                if (processesByName.Length > 0)
                {
                    try
                    {
                        processesByName[0].Kill();
                    }
                    catch (System.Exception ex)
                    {
                        LogManager.Instance.Log(Level.Error, "In Terminate: " + ex.Message);
                    }
                }
            }
        }

        public void SetTraceLevel(string level)
        {
            try
            {
                if (_channel == null)
                    return;

                LogManager.Instance.Log(Level.Debug, "calling SetTraceLevel: " + level);
                // The level string is passed through unchecked; its meaning is left to the
                // service.
                _channel.SetTraceLevel(level);
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, ex.Message);
            }
        }
        #endregion
    }
}
