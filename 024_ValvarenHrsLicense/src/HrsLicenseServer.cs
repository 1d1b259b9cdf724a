using System;
using msclr;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Forms;
using msclr.com;

namespace Valvaren.Hrs.License
{
    /// <summary>
    /// Serves as the interface to Salri licenssing functionalities for HRS.
    /// </summary>
    public partial class HrsLicenseServer : IDisposable
    {

        private readonly SalUserProxyWrapper _salUserProxy;
        private readonly SalLicenseServerWrapper _salLicenseServer;
        private readonly SalSessionWrapper _salSession;
        private readonly SalServerWrapper _salServer;

        private string _userName;

        private string _entityNameParam;
        private string _machineNameParam;
        private string _userNameParam;
        private int _durationParam;
        private HrsLicense _licenseParam;
        private HrsLicense.Status _statusParam;
        private bool _isWebSession;

        #region "Singleton"


        static HrsLicenseServer _instance;
        static readonly object _syncLock = new object();

        /// <summary>
        /// Gets the singleton instance of the hrs license server class.
        /// Client class must ensure that the server is disposed before the application program exits to release
        /// the corresponding sal server object (Dispose() must be invoked when the client is about
        /// to exit). Failing to do so may result in resource leakage.
        /// </summary>
        /// <value>The singleton instance of the HRS license server.</value>
        public static HrsLicenseServer Instance
        {
            get
            {
                // This check runs without the lock, so callers only pay for locking until the
                // instance exists.
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        // This is checked again under the lock because another thread may have
                        // created the instance while this one waited.
                        if (_instance == null)
                        {
                            HrsLicenseServer server = new HrsLicenseServer();
                            // The barrier makes the constructor's writes visible before the
                            // reference is published. Without it, a thread on the unlocked fast
                            // path could see a non-null _instance that is not fully built.
                            System.Threading.Thread.MemoryBarrier();
                            _instance = server;
                        }
                    }
                }
                return _instance;
            }
        }



        #endregion

        #region "Public Methods"

        /// <summary>
        /// Uses the specified licence.
        /// </summary>
        /// <param name="entityName">Name of the entity using the licence.</param>
        /// <param name="machineName">Name of the machine to which the license entity refers.</param>
        /// <param name="userName">Name of the user who is using the licence.</param>
        /// <param name="license">The License. Set this argument to <c>license.</c>acquire directly, or
        /// issue to request the license to be issued. Set it to <c>Revoke</c> to tell the license to revoke the licence.</param>
        /// <param name="status">The status. 
        /// On return, contains License.Status indicating the status of the call</param>
        /// <returns>
        /// <c><b>true</b></c> on success; <c><b>false</b></c> on failure.
        /// </returns>
        public bool TryAcquireLicence(string entityName, string machineName, string userName, HrsLicense license, ref HrsLicense.Status status)
        {
            // A duration of 0 is passed for every overload that takes no duration.
            return TryAcquireLicence(entityName, machineName, userName, 0, license, ref status);
        }

        /// <summary>
        /// Uses the specified licence.
        /// </summary>
        /// <param name="entityName">Name of the entity using the licence.</param>
        /// <param name="machineName">Name of the machine to which the license entity refers.</param>
        /// <param name="license">The License. Set this argument to <c>license.</c>acquire directly, or
        /// issue to request the license to be issued. Set it to <c>Revoke</c> to tell the license to revoke the licence.</param>
        /// <param name="status">The status. 
        /// On return, contains License.Status indicating the status of the call</param>
        /// <returns>
        /// <c><b>true</b></c> on success; <c><b>false</b></c> on failure.
        /// </returns>
        public bool TryAcquireLicence(string entityName, string machineName, HrsLicense license, ref HrsLicense.Status status)
        {
            // The user comes from the name held by this instance, not from a parameter.
            string userNameParam = _userName;
            return TryAcquireLicence(entityName, machineName, userNameParam, 0, license, ref status);
        }

        /// <summary>
        /// Uses the specified licence.
        /// </summary>
        /// <param name="entityName">Name of the entity using the licence.</param>
        /// <param name="license">The License. Set this argument to <c>license.</c>acquire directly, or
        /// issue to request the license to be issued. Set it to <c>Revoke</c> to tell the license to revoke the licence.</param>
        /// <param name="status">The status. 
        /// On return, contains License.Status indicating the status of the call</param>
        /// <returns>
        /// <c><b>true</b></c> on success; <c><b>false</b></c> on failure.
        /// </returns>
        public bool TryAcquireLicence(string entityName, HrsLicense license, ref HrsLicense.Status status)
        {
            // The machine defaults to the local computer's NetBIOS name.
            string machineName = System.Windows.Forms.SystemInformation.ComputerName;
            string userNameParam = _userName;
            return TryAcquireLicence(entityName, machineName, userNameParam, 0, license, ref status);
        }

        public void Shutdown()
        {
        }


        #endregion

        #region "Internal Methods"

        private void Initialize(Object param)
        {
            InitializeSalLicenseServer();
        }

        private void FreeResource()
        {

            // The releases run in a different order from Dispose. Each one runs only if the one
            // before it returned normally.
            _salLicenseServer.Release();
            _salUserProxy.Release();
            _salSession.Release();
            _salServer.Release();
        }

        #endregion

        #region "Dispose Pattern"

        [HandleProcessCorruptedStateExceptions]

        // This code added to correctly implement the disposable pattern.
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed state (managed objects).
                try
                {
                    _salServer.Dispose();
                }
                finally
                {
                    // The nested try/finally blocks make each wrapper's Dispose run even if an
                    // earlier one throws. The order is server, session, license server, then user
                    // proxy. If more than one throws, the exception from the later block is the
                    // one that propagates.
                    try
                    {
                        _salSession.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            _salLicenseServer.Dispose();
                        }
                        finally
                        {
                            _salUserProxy.Dispose();
                        }
                    }
                }
                // When disposing, the method returns after the Dispose calls, so the Release calls
                // in FreeResource only run when disposing is false.
                return;
            }
            // free unmanaged resources (unmanaged objects).
            FreeResource();
        }

        /// <summary>
        /// Releases all resources used by this instance of the HrsLicenseServer class.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // This tells the runtime not to finalize this instance, because the wrappers have
            // already been disposed.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
