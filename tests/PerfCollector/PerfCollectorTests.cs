/*
 * Drives the PerfCollector singleton against a local recording service host. Study and generic
 * transactions are begun, given data and ended, and the tests check which calls reach the host and
 * with what values. Further tests check log-level filtering and where the workstation id comes
 * from. A class fixture shared by these tests makes one temporary install folder with a log folder
 * and a Warn-level config. It points RENTERIX_LOG_PATH at the log folder and deletes the whole
 * tree when the class is done.
 */
using System;
using System.IO;
using System.Linq;
using Valvaren.Hmi.Modules.PerfCollector;
using Valvaren.Hmi.PerfCollectorServ;
using Valvaren.Hmi.PerfCollectorServ.Contracts;
using Tests.VolumeService;
using Xunit;

namespace Tests.PerfCollector
{
    /// <summary>RENTERIX_LOG_PATH points at install/log in a new folder; PerfCollector.config sets level Warn.</summary>
    public class PerfCollectorFolders : IDisposable
    {
        /// <summary>
        /// A new GUID in "N" form gives each fixture its own folder under the temp path, so
        /// separate runs do not share logs or .wid files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "perfcollector-" + Guid.NewGuid().ToString("N"));

        public PerfCollectorFolders()
        {
            Directory.CreateDirectory(Path.Combine(Root, "install", "log"));
            File.WriteAllText(Path.Combine(Root, "install", "PerfCollector.config"), "<config><logging><level>Warn</level></logging></config>");
            // The variable is set in the fixture constructor, so it is in place before any test in
            // the class calls the collector or the log manager.
            Environment.SetEnvironmentVariable("RENTERIX_LOG_PATH", Path.Combine(Root, "install", "log"));
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    public class PerfCollectorTests : IClassFixture<PerfCollectorFolders>
    {
        private readonly PerfCollectorFolders _folders;

        public PerfCollectorTests(PerfCollectorFolders folders)
        {
            _folders = folders;
        }

        [Fact]
        public void StudyTransactionBegunGivenDataAndEndedReachesTheCollector()
        {
            var collector = Valvaren.Hmi.Modules.PerfCollector.PerfCollector.Instance();
            collector.Start();
            // The URI uses a free local port, and the service host below listens on that same URI
            // before Connect is called.
            collector.RenterixPerfCollectorUri = "net.tcp://127.0.0.1:" + HostProcessTests.FreePort() + "/RenterixPerfCollector";
            int ttfi = (int)ClientTranType.TTFI, createStudy = (int)PCTTFIActivityType.CreateStudy;
            using (var service = new PerfCollectorServiceHost(collector.RenterixPerfCollectorUri))
            {
                Assert.True(collector.Connect());
                string tranID = collector.StudyTransactionBegin(7, ttfi, (int)LoadType.LoadSingle, "CT", "PACS");
                collector.StudyTransactionAddDataULong(7, ttfi, createStudy, (int)PCTTFIDataType.NumImages, 120);
                collector.StudyTransactionAddDataStr(7, ttfi, createStudy, (int)PCTTFIDataType.DisplayProtocol, "Chest");
                // An unknown string data type sends nothing; another transaction type is ignored.
                collector.StudyTransactionAddDataStr(7, ttfi, createStudy, (int)PCTTFIDataType.None, "lost");
                collector.StudyTransactionEnd(7, (int)ClientTranType.Login, "ignored");
                collector.StudyTransactionEnd(7, ttfi, "done");
                collector.Disconnect();

                var received = service.Received;
                Assert.StartsWith(PerfCollectorHelper.WID() + "_", tranID);
                // Exactly four calls arrive, in order: the None-typed data and the Login end are
                // dropped, leaving the begin, the two typed data items and the TTFI end.
                Assert.Equal(new[] { "TransactionBegin", "TransactionAddData", "TransactionAddData", "TransactionEnd" }, received.Select(r => r.Key));
                var data = received.Select(r => (PCTTFITranData)r.Value).ToList();
                // Each received value is a PCTTFITranData; the begin carries the study id,
                // modality and source, and the end's text arrives in Source.
                Assert.Equal(new object[] { 7L, "CT", "PACS" }, new object[] { data[0].StudyID, data[0].Modality, data[0].Source });
                Assert.Equal(120UL, data[1].NumImages);
                Assert.Equal("Chest", data[2].DisplayProtocol);
                Assert.Equal("done", data[3].Source);
                // Beginning again after Disconnect, with load type 0, yields an empty string
                // instead of a transaction ID.
                Assert.Equal(string.Empty, collector.StudyTransactionBegin(7, ttfi, 0, "CT", "PACS"));
            }
        }

        [Fact]
        public void GenericTransactionBegunAndEndedCarriesItsDataToTheCollector()
        {
            var collector = Valvaren.Hmi.Modules.PerfCollector.PerfCollector.Instance();
            collector.Start();
            collector.RenterixPerfCollectorUri = "net.tcp://127.0.0.1:" + HostProcessTests.FreePort() + "/RenterixPerfCollector";
            using (var service = new PerfCollectorServiceHost(collector.RenterixPerfCollectorUri))
            {
                Assert.True(collector.Connect());
                collector.TransactionBegin((int)PCTranType.Login, "user");
                collector.TransactionEnd((int)PCTranType.Login, "logged in");
                collector.Disconnect();

                // TranData carries the text given to TransactionBegin and then to TransactionEnd,
                // in that order.
                Assert.Equal(new[] { "user", "logged in" }, service.Received.Select(r => r.Value.TranData));
            }
        }

        [Fact]
        public void LogManagerWritesAtAndAboveItsLevelOnly()
        {
            LogManager.Instance.Log(Level.Error, "error line");
            LogManager.Instance.Log(Level.Warn, "warn line");
            LogManager.Instance.Log(Level.Info, "info line");
            LogManager.Instance.Log(Level.Debug, "debug line");

            // Each written entry appears as the level name, a space and the message, as the
            // Contains checks below expect.
            string log = File.ReadAllText(PerfCollectorHelper.PerfCollectorLogPath());
            Assert.Contains("Error error line", log);
            Assert.Contains("Warn warn line", log);
            Assert.DoesNotContain("info line", log);
            Assert.DoesNotContain("debug line", log);
        }

        [Fact]
        public void WorkstationIdComesFromAWidFileElseTheMachineName()
        {
            // Without a .wid file the id is the machine name; an empty file named WS-0042.wid in
            // the install folder makes the id that file's name without the extension.
            Assert.Equal(Environment.MachineName, PerfCollectorHelper.WID());
            string widFile = Path.Combine(_folders.Root, "install", "WS-0042.wid");
            File.WriteAllText(widFile, string.Empty);
            try
            {
                Assert.Equal("WS-0042", PerfCollectorHelper.WID());
            }
            finally
            {
                // The file is deleted in finally so that the other tests sharing this fixture see
                // the machine name again.
                File.Delete(widFile);
            }
        }
    }
}
