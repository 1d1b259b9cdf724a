/*
 * Owns one volume service host process and a lazily created proxy session to it, both guarded by
 * one lock. StartProcess launches the host and waits for its service. SetCallback opens or
 * reconnects the session that VolumeServiceSessionChannel then exposes. Disposing detaches the
 * process and session under the lock and finishes the shutdown on a thread-pool thread.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Threading;
using log4net;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services {
  internal class LocalVolumeProcess : IVolumeProcess, IDisposable {
    private Process _serviceProcess;
    private readonly IVolumeServiceHostConfiguration _hostConfiguration;
    private IVolumeServiceSessionProxySession _serviceProxySession;
    private bool _disposed;

    /// <summary>
    /// Monitor locks are reentrant, so ToString can take this lock again through
    /// DisposedOrProcessExited.
    /// </summary>
    private readonly object _processLock = new object();
    
    // Process startup can take a while, especially on desktop machines with slow hard disks
    // and multiple active user sessions
    private static readonly TimeSpan _StartupTimeout = TimeSpan.FromMinutes(5);
    private static readonly TimeSpan _GracefulShutdownTimeout = TimeSpan.FromSeconds(5);

    private static readonly ILog _Log = LogManager.GetLogger(typeof (LocalVolumeProcess));

    public LocalVolumeProcess(Process process, IVolumeServiceHostConfiguration hostConfiguration) {
      _serviceProcess = process;
      _hostConfiguration = hostConfiguration;
    }
    /// <summary>
    /// Passes false, so finalization only marks the instance disposed and never starts a shutdown.
    /// </summary>
    ~LocalVolumeProcess() {
      Dispose(false);
    }
    /// <summary>
    /// Timeout and I/O failures during launch are both rewrapped as one availability exception.
    /// </summary>
    public static LocalVolumeProcess StartProcess() {
      VolumeServiceHostProcessConfiguration configuration = VolumeServiceHostProcessConfiguration.Generate();
      try {
        return configuration.LaunchAndWaitForServiceStartup(_StartupTimeout);
      }
      catch (TimeoutException ex) {
        throw new VolumeServiceAvailabilityException(ex.Message, ex);
      }
      catch (IOException ex) {
        throw new VolumeServiceAvailabilityException(ex.Message, ex);
      }
    }
    /// <summary>
    /// The first call creates the session client; later calls reuse it and only reconnect it with
    /// the new callback.
    /// </summary>
    public void SetCallback(IVolumeEvents callbackObject) {
      PreconditionHelper.CheckNotNull(callbackObject, "callbackObject");
      lock (_processLock) {
        if (_serviceProxySession == null) {
          _serviceProxySession = _hostConfiguration.CreateClient();
        }
        _serviceProxySession.ReconnectWithCallback(callbackObject);
      }
    }
    public sealed override string ToString() {
      lock (_processLock) {
        return DisposedOrProcessExited
          ? string.Format(CultureInfo.InvariantCulture, "[LocalVolumeProcess: Disposed or process exited]")
          : string.Format(CultureInfo.InvariantCulture, "[LocalVolumeProcess ProcessId:{0} Endpoint:{1}]",
            _serviceProcess.Id, _hostConfiguration.Uri);
      }
    }
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    public IVolumeServiceSessionClient VolumeServiceSessionChannel {
      get {
        lock (_processLock) {
          // Throws until SetCallback has run, and again after shutdown clears the session.
          if (_serviceProxySession == null) throw new InvalidOperationException();
          return _serviceProxySession.ServiceSession;
        }
      }
    }
    public MemoryUsage MemoryUsage {
      get {
        lock (_processLock) {
          // A disposed or exited process reports 0 working set and 0 virtual memory instead of
          // throwing.
          if (DisposedOrProcessExited) return new MemoryUsage(0, 0);
          return new MemoryUsage(_serviceProcess.WorkingSet64, _serviceProcess.VirtualMemorySize64);
        }
      }
    }
    private bool DisposedOrProcessExited {
      get {
        lock (_processLock) {
          return _disposed || _serviceProcess == null 
            || ProcessHelper.HasExited(_serviceProcess);
        }
      }
    }
    private void ShutdownServiceAndProcess() {
      _Log.InfoFormat(CultureInfo.InvariantCulture, "Request to shutdown {0}", ToString());
      lock(_processLock) {
        // Copying and clearing the fields inside the lock makes later calls see no session and
        // report the instance as exited, while the copies are shut down off the caller's thread.
        IVolumeServiceSessionProxySession sessionClient = _serviceProxySession;
        Process serviceProcess = _serviceProcess;
        _serviceProxySession = null;
        _serviceProcess = null;

        ThreadPool.QueueUserWorkItem(o => {
          try {
            if (sessionClient != null) {
              sessionClient.Dispose();
              sessionClient = null;
            } else try {
              using (_hostConfiguration.CreateClient()) { }
            } catch (VolumeServiceAvailabilityException) {}
            // Waits 5000 ms, the 5-second timeout converted to milliseconds; a false result only
            // logs a warning, and the finally block decides whether to kill the process.
            if (!serviceProcess.WaitForExit((int)_GracefulShutdownTimeout.TotalMilliseconds)) {
              _Log.WarnFormat(CultureInfo.InvariantCulture, "Volume service failed to "
                  + "shutdown within {0} milliseconds", _GracefulShutdownTimeout);
            }
          } catch (SystemException ex) {
            _Log.Warn("Exception during shutdown of volume service process: ");
            _Log.Warn(ex);
          } finally {
            // Runs even after a logged exception, so a process that is still running at this point
            // is killed and its handle disposed.
            if (!ProcessHelper.HasExited(serviceProcess)) {
              _Log.Warn("Volume service process being forcefully terminated");
              ProcessHelper.Kill(serviceProcess);
              serviceProcess.Dispose();
              serviceProcess = null;
            }
          }
        });
      }
    }
    private void Dispose(bool disposing) {
      // Shutdown runs only on the first explicit Dispose; later calls just set the flag again.
      if (!_disposed) {
        if (disposing) {
          ShutdownServiceAndProcess();
        }
      }
      _disposed = true;
    }
  }
}
