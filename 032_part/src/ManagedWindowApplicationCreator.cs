using System;
using System.Diagnostics;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using System.Globalization;
using System.ComponentModel;
using log4net;
using log4net.Config;

internal class ManagedWindowApplicationCreator 
{
    private static Thread _Thread;
    private static ILog _Log = LogManager.GetLogger(typeof(ManagedWindowApplicationCreator));

	/// <summary>
    /// Method that gets called by unmanaged code. 
    /// This method must create the WPF Application object on an STA thread.
    /// </summary>
    public static void Create()
    {
        // Only one WPF Application may exist per AppDomain, so a second Create call fails here
        // before a thread is started.
        if (Application.Current != null)
        {
            throw new InvalidOperationException("An Application object already exists for this Application Domain.");
        }

        _Log.Info("Creating managed Application...");

        _Thread = new Thread(CreateSTA);
        _Thread.SetApartmentState(ApartmentState.STA);
        _Thread.Name = "WPF_APP_STA_THREAD";
        _Thread.Start();
    }

	/// <summary>
    /// Method that gets called by unmanaged code just before the host shuts down.  
    /// This method must shutdown the WPF Application object and exit the WPF_APP_STA_THREAD.
    /// </summary>
    public static void ShutDown()
    {
        if (Application.Current != null && Application.Current.Dispatcher != null)
        {
            _Log.Info("Shutting down managed Application...");

            // Collect and release all remaining managed resources.
            Collect();

            _Log.Info("Invoking Shutdown.");
            Application.Current.Dispatcher.InvokeShutdown();                                                		
            
            // we need to wait for the thread to finish, otherwise the process might terminate before 
            // the WPF thread finishes, this is actually a very common problem
            _Log.Info("Waiting for the Application thread to terminate.");
            // InvokeShutdown only makes Run return, after which the STA thread still clears
            // resources and collects. Joining waits for all of that before the host continues.
            Application.Current.Dispatcher.Thread.Join();
            _Log.Info("Application thread terminated.");

            // Collect to try and free any resources  
            Collect();

            _Log.Info("Managed Application was shut down.");
        }
    }

    /// <summary>
    /// This method needs to be called by ipc dll
    /// after setting user language to DG main window.
    /// </summary>
    public static void SetUserLanguage(uint lcid)
    {
        // Does nothing until Create has started the STA thread.
        if (_Thread != null)
        {
            // if there is no user in this display group, still need to reset
            // the UI culture to its original value to avoid the wrong
            // culture lingered on
            if (lcid != 0)
            {
                // The culture is set on the WPF thread from the calling thread. An lcid that
                // CultureInfo does not support throws here in the caller.
                _Thread.CurrentCulture = new CultureInfo((int)lcid);
                _Thread.CurrentUICulture = new CultureInfo((int)lcid);
            }
            else
            {
                _Thread.CurrentCulture = new CultureInfo("en-US");
                _Thread.CurrentUICulture = new CultureInfo("en-US");
            }
        }
    }	


    private static void Collect()
    {
        _Log.Info("Collecting and finalizing all orpahned managed objects...");

        long originalMemoryCount = GC.GetTotalMemory(false);
        long memoryCount = 0;
        int collectionCount = 0;
        // Repeats full collect/finalize passes until one pass leaves the managed heap size
        // unchanged, since finalizers can release further objects that only a later pass can
        // reclaim.
        if (0 != GC.GetTotalMemory(false))
        {
            do
            {
                memoryCount = GC.GetTotalMemory(false);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                ++collectionCount;
            }
            while (memoryCount != GC.GetTotalMemory(false));
        }

        // memoryCount is the size measured at the start of the last pass. For example, 5,000,000
        // before and 3,000,000 after the loop logs 2,000,000 bytes collected.
        _Log.InfoFormat("Ran {0} collection cycles. Collected {1} bytes. Currently allocated managed memory: {2}.", collectionCount, originalMemoryCount - memoryCount, memoryCount);
    }

    private static void CreateSTA()
    {
        Application application = null;
        System.Exception exception = null;

        if (Application.Current == null)
        {
            // create a new WPF application object, it will configure all the defaults, and also assign Current
            // please note that the WindowsBase and PresentationFramework need to be referenced
            try
            {
                application = new Application();                
                // With explicit shutdown, closing every window does not end Run. Only the
                // dispatcher shutdown in ShutDown ends it.
                application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                _Log.Info("Application object created. Running application.");

                // Subscribed before Run so the unhandled-exception handler is attached as soon as
                // the application starts.
                application.Startup += OnAppStartup;

                // this will never return, until we call Shutdown
                application.Run();

                //removes references to local skins which would otherwise prevent the root ResourceDictionary gc
                application.Resources.MergedDictionaries.Clear();
            }
            catch (Exception e)
            {
                exception = e;
                LogException(exception);
                // Rethrowing leaves the exception unhandled on the STA thread after it has been
                // logged.
                throw;
            }
            _Log.Info("Application exited the Run loop.");

            // Collect to try and free any resources  
            Collect();

            _Log.Info("Application thread exiting...");
            Debug.WriteLine("WPF_APP_STA Thread terminated");

        }
    }

    private static void OnAppStartup(object sender, StartupEventArgs e)
    {
        Valvaren.Hrs.UILogic.RootListener.GetRootListener();
        Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
        // The configured colour scheme's skin: null when the scheme is not configured or its skin can't be loaded.
        ResourceDictionary hrsSkin = Valvaren.Hrs.Configuration.ApplicationSettings.Instance.HrsSkin;
        if (hrsSkin != null)
        {
            Application.Current.Resources.MergedDictionaries.Add(hrsSkin);
        }
    }


    private static void OnDispatcherUnhandledException(Object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        Win32Exception win32ex = e.Exception as Win32Exception;
        // Only a Win32Exception carrying native error code 0 is marked handled. Every other
        // unhandled dispatcher exception keeps the default behaviour.
        if (win32ex != null && win32ex.NativeErrorCode == 0)
        {
            e.Handled = true;
        }
    }

    private static void LogException(Exception e)
    {
        // Inner exceptions are logged first, so the innermost cause appears at the top of the log.
        if (e.InnerException != null)
        {
            LogException(e.InnerException);
        }
        _Log.FatalFormat("{0}:{1}\r\nStack Trace:\r\n{2}\r\n", e.Source, e.Message, e.StackTrace);
    }
}
