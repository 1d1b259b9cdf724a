using System;
using System.Runtime.InteropServices;
using System.Threading;
using Valvaren.Hrs.CliUtils;
using msclr.com;

namespace Valvaren.Hrs.License
{
    public partial class HrsLicenseServer
    {
        private HrsLicenseServer()
        {
            _salUserProxy = new SalUserProxyWrapper();
            _salLicenseServer = new SalLicenseServerWrapper();
            _salSession = new SalSessionWrapper();
            _salServer = new SalServerWrapper();
            // SAL is a free-threaded COM server: it is reached from an MTA thread.
            MtaThread.Execute(true, new WaitCallback(Initialize), null);
        }

        /// <summary>
        /// Asks the licence server for a licence of the entity for the machine and user, for the
        /// duration in seconds (0: the licence's own). On success the licence is filled in.
        /// </summary>
        /// <returns><c>true</c> only when the server grants the licence (status Valid).</returns>
        public bool TryAcquireLicence(string entityName, string machineName, string userName, int duration, HrsLicense license, ref HrsLicense.Status status)
        {
            if (!_salLicenseServer) throw new InvalidOperationException("HrsLicenseServer::TryAcquireLicence failed - License server is not initialized correctly");
            if (!_salSession)       throw new InvalidOperationException("HrsLicenseServer::TryAcquireLicence failed - Session is not initialized correctly");

            // The MTA call takes its arguments from the _...Param fields and leaves its answer
            // in _statusParam, so setting, calling and reading back happen under the lock.
            lock (_syncLock)
            {
                _entityNameParam = entityName;
                _machineNameParam = machineName;
                _userNameParam = userName;
                _durationParam = duration;
                _licenseParam = license;
                _statusParam = HrsLicense.Status.Unknown;

                MtaThread.Execute(TryAcquireLicence, null);

                status = _statusParam;
                _licenseParam = null;
                return status == HrsLicense.Status.Valid;
            }
        }

        private unsafe void TryAcquireLicence(object _)
        {
            SAL.ISalLicenseServer* licenseServer = _salLicenseServer.GetInterface();
            try
            {
                uint salStatus = 0;
                SAL.ISalLicense* licence = null;
                if (licenseServer->AcquireLicense(_entityNameParam, _machineNameParam, _userNameParam, _durationParam, _isWebSession, &salStatus, &licence) != 0)
                {
                    _statusParam = HrsLicense.Status.Unknown;
                    return;
                }
                _statusParam = HrsLicense.StatusFromSalStatus(salStatus);
                if (licence != null)
                {
                    _licenseParam.Acquired(licence, _salSession.GetInterface(), _entityNameParam, _machineNameParam, _userNameParam, _durationParam, _statusParam);
                }
            }
            finally
            {
                Marshal.Release(new IntPtr(licenseServer));
            }
        }

        /// <summary>
        /// Connects to SAL: the server, a session (its user and whether it is a web session),
        /// the user's proxy and the licence server.
        /// </summary>
        private unsafe void InitializeSalLicenseServer()
        {
            SAL.IValvaRenSalServer* server = null;
            if (SAL.SalServer.CreateInstance(&server) != 0 || server == null)
            {
                throw new InvalidOperationException("HrsLicenseServer::InitializeSalLicenseServer failed - SAL server could not be created");
            }
            _salServer.Attach(server);

            SAL.IValvaRenSalSession* session = null;
            if (server->CreateSession(&session) != 0 || session == null)
            {
                throw new InvalidOperationException("HrsLicenseServer::InitializeSalLicenseServer failed - SAL session could not be created");
            }
            _salSession.Attach(session);
            ATL.CComBSTR userName = default(ATL.CComBSTR);
            if (session->GetUserName(&userName) == 0)
            {
                _userName = userName.ToString();
                userName.Empty();
            }
            bool isWebSession = false;
            session->IsWebSession(&isWebSession);
            _isWebSession = isWebSession;

            SAL.IValvaRenSalSingleUserProxy* userProxy = null;
            if (server->GetUserProxy(&userProxy) == 0)
            {
                _salUserProxy.Attach(userProxy);
            }

            SAL.ISalLicenseServer* licenseServer = null;
            if (server->GetLicenseServer(&licenseServer) != 0 || licenseServer == null)
            {
                throw new InvalidOperationException("HrsLicenseServer::InitializeSalLicenseServer failed - License server could not be created");
            }
            _salLicenseServer.Attach(licenseServer);
        }
    }
}
