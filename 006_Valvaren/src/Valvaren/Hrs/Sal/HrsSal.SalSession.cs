/*
 * Connects HrsSal to the SAL COM server and logs activity-confirmation events through it. The
 * private constructor creates empty holders for the server, the session and the user proxy, then
 * hands Initialize to an MTA thread. InitializeSal fills those holders in order: server, then
 * session, then proxy. It also caches the user name. LogActivityConfirmationEvent borrows counted
 * handles to the proxy and the session for one call.
 */
using System;
using System.Threading;
using Valvaren.Hrs.CliUtils;
using msclr._detail;

namespace Valvaren.Hrs.Sal
{
    public partial class HrsSal
    {
        private HrsSal()
        {
            _salUserProxy = new msclr.ComPointers.SalUserProxyPtr();
            _salSession = new msclr.ComPointers.SalSessionPtr();
            _salServer = new msclr.ComPointers.SalServerPtr();
            // SAL is a free-threaded COM server: it is reached from an MTA thread.
            MtaThread.Execute(true, new WaitCallback(Initialize), null);
        }

        /// <summary>
        /// Logs that the current user confirmed (or dismissed) the confirmation of an activity;
        /// false when SAL refuses the event.
        /// </summary>
        public unsafe bool LogActivityConfirmationEvent(string activity, int confirmationEvent)
        {
            SingleUserProxyHandle proxy = null;
            SessionHandle session = null;
            _salUserProxy.op_MemberSelection(ref proxy);
            _salSession.op_MemberSelection(ref session);
            // The using blocks dispose both handles when the method returns, including after the
            // throw below.
            using (proxy)
            using (session)
            {
                // Either holder can still be empty if initialisation failed part way.
                if (proxy.op_MemberSelection() == null || session.op_MemberSelection() == null)
                {
                    throw new InvalidOperationException("HrsSal::LogActivityConfirmationEvent failed - SAL is not initialized correctly");
                }
                // confirmationEvent takes ConfirmedActivityEvent values: 0 is confirmed and 1 is
                // dismissed. A zero status gives true; any other status gives false rather than an
                // exception.
                return proxy.op_MemberSelection()->LogActivityConfirmationEvent(session.op_MemberSelection(), activity, confirmationEvent) == 0;
            }
        }

        /// <summary>
        /// Connects to the SAL server: its session and the proxy of the signed-in user.
        /// </summary>
        private unsafe void InitializeSal()
        {
            SAL.IValvaRenSalServer* server = null;
            // A nonzero status and a null pointer both count as failure.
            if (SAL.SalServer.CreateInstance(&server) != 0 || server == null)
            {
                throw new InvalidOperationException("HrsSal::InitializeSal failed - SAL server could not be created");
            }
            // The server is attached before the session is requested, so a throw in a later step
            // leaves it already held by _salServer.
            _salServer.Attach(server);

            SAL.IValvaRenSalSession* session = null;
            if (server->CreateSession(&session) != 0 || session == null)
            {
                throw new InvalidOperationException("HrsSal::InitializeSal failed - SAL session could not be created");
            }
            _salSession.Attach(session);

            SAL.IValvaRenSalSingleUserProxy* userProxy = null;
            // The user proxy comes from the server, not from the session.
            if (server->GetUserProxy(&userProxy) != 0 || userProxy == null)
            {
                throw new InvalidOperationException("HrsSal::InitializeSal failed - SAL user could not be created");
            }
            _salUserProxy.Attach(userProxy);

            ATL.CComBSTR userName = default(ATL.CComBSTR);
            // When GetUserName fails, _userName keeps whatever value it had.
            if (session->GetUserName(&userName) == 0)
            {
                _userName = userName.ToString();
                // Empty frees the BSTR once its text has been copied into the managed string.
                userName.Empty();
            }
        }
    }
}
