/*
 * Runs as a child process that hosts a local volume WCF service for a parent process. Main needs
 * exactly two arguments, the service URI and the parent's process id. It looks up the parent and
 * only builds and runs the host if that parent is found. A repeating thread-pool wait is
 * registered before hosting and removed afterwards, and WCF errors are shown in a message box and
 * logged.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Windows.Forms;
using Valvaren.Hrs.ApplicationInitialization;
using Valvaren.Hrs.Framework.Services;
using log4net;

namespace Renterix.Hrs.LocalVolumeService
{
    class LocalVolumeServiceHostProcess
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(LocalVolumeServiceHostProcess));

        [STAThread]
        public static void Main(string[] args)
        {
            UnhandledExceptionHandler.InstallHandlerOnCurrentAppDomain();

            // Any other argument count shows a desktop-level error box and exits, since a parent
            // is expected to start this process with both arguments.
            if (args.Length != 2)
            {
                MessageBox.Show("You should not launch this application directly", @"Service Host (Local)",
                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }

            var serviceUri = new Uri(args[0]);
            // Invariant culture keeps the pid parse independent of the user's locale; a
            // non-numeric value throws here.
            var parentProcessPid = int.Parse(args[1], CultureInfo.InvariantCulture);

            ThreadPoolTimeoutWorkaround.Run();

            // The using block disposes the parent process object once host.Run returns.
            using (var parentProcess = LocalProcessServiceRegistryClient.GetParentProcess(parentProcessPid))
            {
                // A null result means the parent wasn't found, so no host starts and Main goes
                // straight on to Stop.
                if (parentProcess == null)
                {
                    _Log.Info("LocalVolumeServiceHostProcess: Unable to get the parent process " +
                              "(assuming that the parent process has already died).");
                }
                else
                {
                    var configuration = LocalVolumeServiceConfiguration.Create(serviceUri);
                    var host = configuration.CreateHost(new ErrorHandler(_Log));
                    host.Run(parentProcess);
                }
            }

            ThreadPoolTimeoutWorkaround.Stop();
        }

        private class ErrorHandler : IErrorHandler
        {
            private readonly ILog _log;

            public ErrorHandler(ILog log)
            {
                _log = log;
            }

            public bool HandleError(Exception error)
            {
                MessageBox.Show(error.ToString(), @"WCF error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                _log.Error(error);
                // Returning true tells WCF the error is handled, so it does not abort the session
                // or instance context.
                return true;
            }

            /// <summary>
            /// Leaving fault untouched lets WCF send its default fault to the client.
            /// </summary>
            public void ProvideFault(Exception error, MessageVersion version, ref System.ServiceModel.Channels.Message fault)
            {
            }
        }

        // Prevents a 30-seconds timeout related to the ThreadPool.
        private static class ThreadPoolTimeoutWorkaround
        {
            private const int _MillisecondsTimeOutInterval = 2000;

            private static ManualResetEvent _DummyEvent;
            private static RegisteredWaitHandle _RegisteredWait;

            public static void Run()
            {
                // A second Run call keeps the existing registration instead of adding another.
                if (_RegisteredWait != null)
                    return;

                _DummyEvent = new ManualResetEvent(false);
                // The event is never set and executeOnlyOnce is false, so the timeout fires
                // EmptyCallback on the thread pool every 2000 ms until Stop.
                _RegisteredWait = ThreadPool.RegisterWaitForSingleObject(_DummyEvent, EmptyCallback, null,
                    _MillisecondsTimeOutInterval, false);
            }

            public static void Stop()
            {
                if (_RegisteredWait != null)
                {
                    // Passing null unregisters without signalling any wait handle when pending
                    // callbacks finish.
                    _RegisteredWait.Unregister(null);
                    _RegisteredWait = null;
                }
                _DummyEvent = null;
            }

            static void EmptyCallback(object _, bool __)
            {
            }
        }
    }
}
