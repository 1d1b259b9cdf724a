/*
 * Wraps a running process found by id and turns its exit into a Shutdown event; the other
 * direction, AddService, announces readiness by writing a fixed line to standard output, which the
 * reading side recognizes in redirected output with IsAddServiceMessage. The constructor is
 * private, so GetParentProcess is the way to get an instance, and it returns null when the process
 * cannot be found or has already exited.
 */
using System;
using System.Diagnostics;
using Valvaren.Hrs.Core.EventHandlers;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
    public class LocalProcessServiceRegistryClient : IServiceRegistry, IDisposable
    {
        private readonly Process _process;
        private bool _disposed;

        private LocalProcessServiceRegistryClient(Process process)
        {
            _process = process;
            // Process raises Exited only when EnableRaisingEvents is true, so without this line
            // Shutdown would never fire.
            _process.EnableRaisingEvents = true;
            _process.Exited += HandleProcessExit;
        }

        ~LocalProcessServiceRegistryClient()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void AddService()
        {
            // Written to standard output so a process reading this one's redirected output can
            // match the line with IsAddServiceMessage.
            Console.Out.WriteLine(StartupString);
        }

        private static String StartupString
        {
            get { return "Valvaren.Hrs.VolumeService:Started"; }
        }

        public bool IsAlive()
        {
            return !ProcessHelper.HasExited(_process);
        }

        public event EventHandler<EventArgs> Shutdown;

        public static LocalProcessServiceRegistryClient GetParentProcess(int processId)
        {
            LocalProcessServiceRegistryClient parentProcess = null;
            // Callers get null both for a missing process and for one that exited before the
            // wrapper was built, so they must check the result.
            Process process = ProcessHelper.TryGetProcess(processId);
            if (process != null && !ProcessHelper.HasExited(process))
            {
                parentProcess = new LocalProcessServiceRegistryClient(process);
            }
            return parentProcess;
        }

        public static bool IsAddServiceMessage(DataReceivedEventArgs receivedData)
        {
            // Null data, as sent when the redirected stream closes, gives false; otherwise the
            // line must equal the startup string exactly.
            return (!String.IsNullOrEmpty(receivedData.Data)) && (receivedData.Data == StartupString);
        }

        private void HandleProcessExit(object o, EventArgs e)
        {
            InvokeShutdown();
        }

        private void InvokeShutdown()
        {
            // Subscribers run on whichever thread raised Process.Exited, not on the thread that
            // created this object.
            Shutdown.RaiseEvent(this, EventArgs.Empty);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Unhooked only on explicit Dispose; the finalizer path skips it and just
                    // marks the object disposed.
                    _process.Exited -= HandleProcessExit;
                }
                _disposed = true;
            }
        }
    }
}
