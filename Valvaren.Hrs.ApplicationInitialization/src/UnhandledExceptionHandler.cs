/*
 * Logs exceptions that reach the current AppDomain unhandled as two fatal log4net entries, once
 * InstallHandlerOnCurrentAppDomain subscribes Handler to the domain's UnhandledException event.
 */
using System;
using log4net;

namespace Valvaren.Hrs.ApplicationInitialization
{
    public static class UnhandledExceptionHandler
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(UnhandledExceptionHandler));

        public static void InstallHandlerOnCurrentAppDomain()
        {
            // Each call adds another subscription, so installing twice logs every unhandled
            // exception twice.
            AppDomain.CurrentDomain.UnhandledException += Handler;
            _Log.Info("Unhandled exception handler installed");
        }

        private static void Handler(object sender, UnhandledExceptionEventArgs e)
        {
            _Log.Fatal("Unhandled exception:");
            _Log.Fatal(e.ExceptionObject);
        }
    }
}
