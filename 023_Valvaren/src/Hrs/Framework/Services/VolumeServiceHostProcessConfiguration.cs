/*
 * Starts the local volume service executable as a child process and blocks until the service
 * reports that it is registered, the process exits, or a timeout passes. Generate builds the start
 * info. LaunchAndWaitForServiceStartup starts the process, reads its standard output
 * asynchronously and waits on a lock that the output and exit handlers pulse. The _serviceStarted
 * flag, guarded by _lockObject, is the state shared between the event handlers and the waiting
 * caller.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Valvaren.Hrs.Framework.Tools;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
  internal class VolumeServiceHostProcessConfiguration
  {
    /// <summary>
    /// A relative path; AbsoluteServiceExecutablePath resolves it against the executing assembly's
    /// location.
    /// </summary>
    private const string _ServiceExecutablePath = "./Valvaren.Hrs.LocalVolumeService.exe";
    private static readonly ILog _Log = LogManager.GetLogger(typeof(VolumeServiceHostProcessConfiguration));

    private readonly ProcessStartInfo _processConfig;
    private readonly IVolumeServiceHostConfiguration _serviceConfig;

    private readonly object _lockObject = new object();

    private bool _serviceStarted;

    private VolumeServiceHostProcessConfiguration(ProcessStartInfo processConfig, IVolumeServiceHostConfiguration serviceConfig)
    {
      _processConfig = processConfig;
      _serviceConfig = serviceConfig;
    }

    public static VolumeServiceHostProcessConfiguration Generate()
    {
      return Create(LocalVolumeServiceConfiguration.Generate());
    }

    public LocalVolumeProcess LaunchAndWaitForServiceStartup(TimeSpan timeout)
    {
      _Log.InfoFormat("Launching volume service process: {0}", _serviceConfig.Uri);

      var process = new Process
        {
          StartInfo = _processConfig,
          EnableRaisingEvents = true
        };
      process.OutputDataReceived += OnServiceProcessOutputReceived;
      process.Exited += OnServiceProcessExited;

      try
      {
        process.Start();
      }
      catch (System.ComponentModel.Win32Exception e)
      {
        const string message = "There was an error in opening the associated file ({0})";
        throw new IOException(string.Format(CultureInfo.InvariantCulture, message, _processConfig.FileName), e);
      }

      // Output events are raised only after this call, and only because Create redirects standard
      // output with shell execute turned off.
      process.BeginOutputReadLine();

      bool serviceStarted = false;
      var stopwatch = new Stopwatch();
      stopwatch.Start();
      try
      {
        lock (_lockObject)
        {
          bool exited;
          while (true)
          {
            exited = ProcessHelper.HasExited(process);
            // A start message counts only while the process is still alive; if the process printed
            // the message and then exited, the launch fails.
            serviceStarted = _serviceStarted && !exited;

            if (serviceStarted || exited || stopwatch.Elapsed > timeout)
            {
              break;
            }

            // Wait releases the lock so the handlers can set the flag and pulse; the 50 ms limit
            // rechecks exit and the timeout even when no pulse arrives.
            Monitor.Wait(_lockObject, 50);
          }
        }
      }
      finally
      {
        stopwatch.Stop();
      }

      // The handlers are detached so later output or exit events no longer touch this object's
      // lock; the returned process is handed over without them.
      process.OutputDataReceived -= OnServiceProcessOutputReceived;
      process.Exited -= OnServiceProcessExited;
      process.EnableRaisingEvents = false;
      // The process is killed and disposed before throwing, so none is left running; with a
      // 30-second timeout the message reads "within 30000 milliseconds".
      if (!serviceStarted)
      {
        ProcessHelper.Kill(process);
        process.Dispose();

        const string message = "The local volume service process failed to start-up successfully within {0} milliseconds";
        throw new TimeoutException(string.Format(CultureInfo.InvariantCulture, message, timeout.TotalMilliseconds));
      }

      return new LocalVolumeProcess(process, _serviceConfig);
    }

    private void OnServiceProcessOutputReceived(object source, DataReceivedEventArgs receivedData)
    {
      if (LocalProcessServiceRegistryClient.IsAddServiceMessage(receivedData))
      {
        lock (_lockObject)
        {
          _serviceStarted = true;
          Monitor.Pulse(_lockObject);
        }
      }
    }

    private void OnServiceProcessExited(object sender, EventArgs e)
    {
      lock (_lockObject)
      {
        Monitor.Pulse(_lockObject);
      }
    }

    private static string AbsoluteServiceExecutablePath
    {
      get
      {
        if (!Path.IsPathRooted(_ServiceExecutablePath))
        {
          // If the path isn't already absolute, resolve it relative to the executing assembly's location.
          Assembly executingAssembly = Assembly.GetExecutingAssembly();
          string fileInExecutingDirectory = ToolHelpers.GetAbsoluteFilePathFromExecutingAssemblyPath(executingAssembly, _ServiceExecutablePath);

          return fileInExecutingDirectory;
        }

        return _ServiceExecutablePath;
      }
    }

    private static VolumeServiceHostProcessConfiguration Create(IVolumeServiceHostConfiguration config)
    {
      // The child receives the service URI and this process's id as two space-separated arguments;
      // for a parent with id 4120, the URI is followed by 4120.
      var processConfig = new ProcessStartInfo
      {
        FileName = AbsoluteServiceExecutablePath,
        Arguments = string.Format(CultureInfo.InvariantCulture, "{0} {1}", config.Uri, Process.GetCurrentProcess().Id),
        UseShellExecute = false,
        RedirectStandardOutput = true,
      };

      return new VolumeServiceHostProcessConfiguration(processConfig, config);
    }
  }
}
