// Stand-in for the RenterixPerfCollector process (outside code, not in the repository): it hosts
// IPerfCollectorService at an address, records the transactions it is sent, and writes the
// "created" file under RENTERIX_LOG_PATH that PerfCollector.Connect waits for.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using Valvaren.Hmi.Modules.PerfCollector;
using Valvaren.Hmi.PerfCollectorServ.Contracts;

namespace Valvaren.Hmi.PerfCollectorServ
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PerfCollectorServiceHost : IPerfCollectorService, IDisposable
    {
        private readonly ServiceHost _host;
        private readonly List<KeyValuePair<string, PCGenericTranData>> _received = new List<KeyValuePair<string, PCGenericTranData>>();

        /// <summary>Opens the service at uri (net.pipe or net.tcp) and writes the created file.</summary>
        public PerfCollectorServiceHost(string uri)
        {
            _host = new ServiceHost(this);
            Binding binding = new Uri(uri).Scheme == Uri.UriSchemeNetPipe
                ? (Binding)new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) : new NetTcpBinding(SecurityMode.None);
            _host.AddServiceEndpoint(typeof(IPerfCollectorService), binding, uri);
            _host.Open();
            File.WriteAllText(PerfCollectorHelper.AppLogPath() + PerfCollector.Instance().RenterixPerfCollectorCreated, string.Empty);
        }

        /// <summary>The operations received, in order, with the data each carried.</summary>
        public List<KeyValuePair<string, PCGenericTranData>> Received
        {
            get { lock (_received) return new List<KeyValuePair<string, PCGenericTranData>>(_received); }
        }

        public void Terminate()
        {
            // Closed after the reply has gone, as the process would end.
            ThreadPool.QueueUserWorkItem(state => Dispose());
        }

        public string TransactionBegin(PCGenericTranData tranData)
        {
            tranData.TranID = PerfCollectorHelper.CreateTransactionID(tranData.TranType);
            Record("TransactionBegin", tranData);
            return tranData.TranID;
        }

        public void TransactionAddData(PCGenericTranData tranData)
        {
            Record("TransactionAddData", tranData);
        }

        public void TransactionEnd(PCGenericTranData tranData)
        {
            Record("TransactionEnd", tranData);
        }

        /// <summary>The stand-in writes no trace, so the level changes nothing.</summary>
        public void SetTraceLevel(string level)
        {
        }

        public void Dispose()
        {
            if (_host.State == CommunicationState.Opened) _host.Close();
        }

        private void Record(string operation, PCGenericTranData tranData)
        {
            lock (_received) _received.Add(new KeyValuePair<string, PCGenericTranData>(operation, tranData));
        }
    }
}
