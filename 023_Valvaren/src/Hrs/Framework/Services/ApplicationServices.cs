using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Interop;
using Valvaren.Hrs.Framework.Services.Win32;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.ResourceLifetimeManagement;
using Valvaren.Hrs.Logging;
using log4net;
using Spring.Context;
using Spring.Context.Support;
using Spring.Objects.Factory;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Process-wide access point. Each service is created on first read under a lock, and tests can
    /// replace it through the setter. Dispose only releases the update manager, the idle hook and
    /// the resource manager service.
    /// </summary>
    public sealed class ApplicationServices : IDisposable
    {
        private const string _ApplicationInitializationFileName = "ApplicationInitialization.xml";
        private const string _ConfigFileName = "settings.xml";
        private static readonly ILog _Log;

        private object _initializationLock = new object();
        private static object _StaticInitializationLock;
        private static volatile ApplicationServices _Instance;

        private volatile VolumeServicesManager _volumeServicesManager;
        private volatile ThreadedServiceHost _resourceManagerService;
        private volatile ThreadedServiceHost _imageProviderService;
        private volatile IPlatformServices _platformServices;
        private static volatile IConfigNode _staticConfig;
        private volatile ILicenses _licenses;
        private volatile IMemoryBroker _memoryBroker;
        private volatile IUpdateManager _updateManager;
        private bool _disposed;
        private volatile IApplicationSettings _settings;
        private volatile IContext3DPresets _presets;

        /// <summary>
        /// Application's initialization sequence for spring. This member is call by the Uemf application wrapper publisher. Do not call from your application.
        /// </summary>
        public static void ApplicationInitialize()
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            // Resolved next to the executing assembly, not the current directory, so the working
            // directory at launch does not matter.
            var fileName = ToolHelpers.GetAbsoluteFilePathFromExecutingAssemblyPath(executingAssembly, _ApplicationInitializationFileName);
            IApplicationContext context = new XmlApplicationContext(fileName);

            // Asking for every object of type object makes the context build everything it
            // defines. The names are only used for the log line.
            var all = context.GetObjectsOfType(typeof(object));
            _Log.Info(string.Format(CultureInfo.InvariantCulture,
                "Initialized: {0}", string.Join(", ", all.Keys.Cast<string>().ToArray())));
        }

        /// <summary>
        /// Runs once per process before the first use of the type. The timeline flag is read here
        /// from the early configuration so it does not wait on ApplicationSettings.
        /// </summary>
        static ApplicationServices()
        {
            _Log = LogManager.GetLogger(typeof(ApplicationServices));
            // Must be assigned before the Configuration read below, because the Configuration
            // getter locks this object and locking a null reference throws ArgumentNullException
            // inside the type initializer.
            _StaticInitializationLock = new object();

            // EventLogger is static and persists even if application services is disposed. Need to be initialized once per process
            // it is worth paying the cost since it just touches an environment variable. Application settings wont work because of deadlock
            // ApplicationSettings requires ApplicationServices.Instance to be up and running.

            // We need TimelineLogging flag early in the main thread to initialize the play bar. The ApplicationSettings framework will deadlock if we try to enable this flag there.
            // Do not use config parameters outside ConfigurationId and do not outside this framework
            Valvaren.Hrs.Logging.EventLogger.s_enabled = Configuration.GetString(Framework.Dictionary.Services.ConfigurationId.TimelineLogging.Id, "false") == "true";
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // memory border is only safe with a lock. You can get away with it for the VolumeServices due to some quirks I addressed
        // in the publish, but the publish is broken if you hand ApplicationServices across threads.
        public static ApplicationServices Instance
        {
            get
            {
                // Double-checked lock. The field is volatile, so a thread that sees it non-null
                // also sees the constructed object. It is never reset, so there is one instance
                // per process.
                if (_Instance == null)
                {
                    lock (_StaticInitializationLock)
                    {
                        if (_Instance == null) _Instance = new ApplicationServices();
                    }
                }
                return ApplicationServices._Instance;
            }
        }

        public VolumeServicesManager VolumeServices
        {
            get
            {
                if (_volumeServicesManager == null)
                {
                    // One instance lock guards every lazily created member. Monitor is reentrant,
                    // so a getter that reads another getter on the same thread does not block
                    // itself.
                    lock (_initializationLock)
                    {
                        if (_volumeServicesManager == null)
                        {
                            // Start an instance of the resource manager
                            _resourceManagerService = new ResourceManagerService();
                            // Started once, inside the lock and before the pool factory exists.
                            // Reading VolumeServices again after the manager is set does not start
                            // a second resource manager.
                            _resourceManagerService.Start();
                            // The image provider the volume services load their images from.
                            _imageProviderService = new JalteNia.ImageProviderHost();
                            _imageProviderService.Start();

                            _volumeServicesManager = new VolumeServicesManager(
                             new CreateVolumeProcessPool(delegate
                             {
                                 // The delegate runs each time a pool is requested, giving a fresh
                                 // pool with a 10 second timeout each time, not a shared one.
                                 return new VolumeProcessPool(
                                    new CreateVolumeProcess(LocalVolumeProcess.StartProcess),
                                    TimeSpan.FromSeconds(10));
                             }));

                        }
                    }
                }
                return _volumeServicesManager;
            }
            // settable for tests
            set
            {
                // Replacing the manager does not stop the resource manager service started by the
                // getter, and does not dispose the previous manager.
                lock (_initializationLock)
                {
                    _volumeServicesManager = value;
                }
            }
        }

        // settable for tests
        public IPlatformServices PlatformServices
        {
            get
            {
                if (_platformServices == null)
                {
                    lock (_initializationLock)
                    {
                        if (_platformServices == null)
                        {
                            _platformServices = new Win32PlatformServices();
                        }
                    }
                }
                return _platformServices;
            }
            // settable for tests
            set
            {
                lock (_initializationLock)
                {
                    _platformServices = value;
                }
            }
        }

        /// <summary>
        /// Backstory: This was a IApplicationSettings object at first but during startup, the creation of the
        /// IApplicatoinSettings object requires a Bootstrapped ApplicationServices.Instance which isn't always what we want.
        /// This is used to pull application settings early in the boot process before the ApplicationSettings boostrap would be acceptable.
        /// </summary>
        public static IConfigNode Configuration
        {
            get
            {
                if (_staticConfig == null)
                {
                    lock (_StaticInitializationLock)
                    {
                        if (_staticConfig == null)
                        {
                            //StaticInitializationLock is necessary to prevent a crash while opening two file streams to the same file on the first pass.
                            //The ThreadPool function HrsApplicationInitializer::ShowDisplay opens two threads at the same time that both make calls to Configuration.
                            //This results in the same lines of code being executed simultaneously. The reason it results in a crash is because a filestream gets 
                            //opened twice on pass one, but caching in application settings prevents the second file IO on pass two. 
                            //Though this was found in the HRS context, it applies to all applications that use ApplicationServices and is safe to implement.
                            var executingAssembly = Assembly.GetExecutingAssembly();

                            var fileName = ToolHelpers.GetAbsoluteFilePathFromExecutingAssemblyPath(executingAssembly,
                                                                                                    _ConfigFileName);
                            // A missing settings.xml is not an error. Defaults are used and no
                            // file is created.
                            if (File.Exists(fileName))
                            {
                                using (
                                    var fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)
                                    )
                                {
                                    // _staticConfig is assigned only after Read returns. If it
                                    // throws, the field stays null and the next access tries the
                                    // file again.
                                    _staticConfig = XmlConfigNode.Read(fs);
                                }
                            }
                            else _staticConfig = XmlConfigNode.CreateDefaultConfigNode();
                        }
                    }
                }
                return _staticConfig;
            }
        }

        // settable for tests
        public IApplicationSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    lock (_initializationLock)
                    {
                        if (_settings == null)
                        {
                            _settings = new ProductionApplicationSettings();
                        }
                    }
                }
                return _settings;
            }
            set
            {
                lock (_initializationLock)
                {
                    _settings = value;
                }
            }
        }

        // settable for tests
        public IContext3DPresets Context3DPresets
        {
            get
            {
                if (_presets == null)
                {
                    lock (_initializationLock)
                    {
                        if (_presets == null)
                        {
                            // Holds the shared presets instance rather than a copy made for this
                            // object.
                            _presets = Valvaren.Hrs.PresentationModel.Context3DPresets.Instance;
                        }
                    }
                }
                return _presets;
            }
            set
            {
                lock (_initializationLock)
                {
                    _presets = value;
                }
            }
        }

        // settable for tests
        public ILicenses Licenses
        {
            get
            {
                if (_licenses == null)
                {
                    lock (_initializationLock)
                    {
                        if (_licenses == null)
                        {
                            _licenses = new Licenses();
                        }
                    }
                }
                return _licenses;
            }
            set
            {
                lock (_initializationLock)
                {
                    _licenses = value;
                }
            }
        }

        // settable for tests
        public IMemoryBroker MemoryBroker
        {
            get
            {
                if (_memoryBroker == null)
                {
                    lock (_initializationLock)
                    {
                        if (_memoryBroker == null)
                        {
                            // Taken from ContextApplication.Instance on first use and cached.
                            // Later changes there are not picked up here.
                            _memoryBroker = ContextApplication.Instance.MemoryBroker;
                        }
                    }
                }
                return _memoryBroker;
            }
            set
            {
                lock (_initializationLock)
                {
                    _memoryBroker = value;
                }
            }
        }

        /// <summary>
        /// Provides access to the IUpdateManager
        /// </summary>
        public IUpdateManager UpdateManager
        {
            get
            {
                // We hit this condition until the first D3D call has been made. 
                // That's important because the asynchronous updmgr constructor makes calls to D3D.
                if (_updateManager == null)
                {
                    // We don't want to have two asynchronous UpdateManagers running at the same time.
                    lock (_initializationLock)
                    {
                        if (_updateManager == null)
                        {
                            _updateManager = new UpdateManager(new BackgroundUpdate("UpdateManager.BackgroundUpdate"));
                            // ComponentDispatcher events are per thread, so the idle hook attaches
                            // to the thread that first reads this property. It is subscribed only
                            // here, inside the lock, together with creating the manager, so one
                            // getter subscribes at most once.
                            ComponentDispatcher.ThreadIdle += OnIdle;
                        }
                    }
                }
                return _updateManager;
            }
            // settable for tests
            set
            {
                lock (_initializationLock)
                {
                    // Unsubscribes before swapping, so replacing the manager never leaves two
                    // OnIdle handlers attached. Setting null leaves none.
                    if (_updateManager != null)
                    {
                        ComponentDispatcher.ThreadIdle -= OnIdle;
                    }
                    _updateManager = value;
                    if (_updateManager != null)
                    {
                        ComponentDispatcher.ThreadIdle += OnIdle;
                    }
                }
            }
        }

        internal void OnIdle(object sender, EventArgs e)
        {
            try
            {
                // Reads the field rather than the property so that an idle tick never creates an
                // UpdateManager. It only drives one that already exists.
                if (_updateManager != null)
                {
                    _updateManager.StartUpdate();
                }
            }
            catch (Exception ex)
            {
                // Exceptions need to be explicitly handled or alternatively just allowed to be unhandled by not catching it
                _Log.Fatal("Unhandled exception in ApplicationServices.OnIdle:");
                _Log.Fatal(ex);
                // Rethrows after logging, so the exception still reaches the dispatcher instead of
                // being swallowed on every idle tick.
                throw;
            }
        }

        //Centralized event logger
        public static IEventLogger EventLogger { get { return Valvaren.Hrs.Logging.EventLogger.Instance(); } }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_updateManager != null)
                    {
                        _updateManager.Dispose();
                        _updateManager = null;
                    }
                    // Runs even if no manager was ever created. Removing a handler that was never
                    // attached does nothing.
                    ComponentDispatcher.ThreadIdle -= OnIdle;
                    if (_resourceManagerService != null)
                    {
                        _resourceManagerService.Dispose();
                        _resourceManagerService = null;
                    }
                    if (_imageProviderService != null)
                    {
                        _imageProviderService.Dispose();
                        _imageProviderService = null;
                    }
                }
            }
            // Set whether or not disposing is true, so a second Dispose call releases nothing
            // again.
            _disposed = true;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("Cannot invoke method upon disposed object");
            }
        }

        private static CreateVolumeProcessPool _createVolumeProcessPool;
    }
}
