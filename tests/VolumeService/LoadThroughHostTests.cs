using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using log4net.Appender;
using log4net.Config;
using SAL;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Xunit;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

namespace Tests.VolumeService
{
    public class LoadThroughHostTests
    {
        private const long StudyId = 7701;
        private const int Depth = 4;

        private static ImageId[] Ids()
        {
            return Enumerable.Range(0, Depth).Select(z => new ImageId(0, "1.2.826.0.7." + StudyId + "." + z)).ToArray();
        }

        /// <summary>
        /// The image provider's host with a made-up study in its store, in the domain of the
        /// program's folder (it reads its endpoint from the settings.xml there); keeps its log.
        /// </summary>
        public class ImageProvider : MarshalByRefObject
        {
            private readonly MemoryAppender _log = new MemoryAppender();
            private JalteNia.ImageProviderHost _host;

            public void Start()
            {
                ImageStore.AddStudy(StudyId, Ids().Select((id, z) => new StoredImage
                {
                    Id = id,
                    Position = new Vector3(0, 0, z),
                    SizeInPixels = new IntegerSize2(2, 2),
                    Pixels = new byte[] { (byte)z, 0, 1, 0, 2, 0, 3, 0 }
                }).ToArray());
                BasicConfigurator.Configure(_log);
                _host = new JalteNia.ImageProviderHost();
                _host.Start();
            }

            public bool Logged(string message)
            {
                return _log.GetEvents().Any(e => e.RenderedMessage == message);
            }

            public void Stop()
            {
                _host.Dispose();
            }
        }

        /// <summary>
        /// A load asked of the host process goes to the image provider at the address the
        /// image_provider_endpoint setting gives (settings.xml beside Valvaren.Hrs.dll, read by the
        /// provider's host and by the host process from the same folder), and the host still
        /// ends with its parent. No image comes back here: the provider's AsynchronousRequestProcessor
        /// needs ContextApplication/ApplicationSettings, whose settings providers need PresentationCore.
        /// </summary>
        [Fact]
        public void ALoadGoesFromTheHostToTheImageProviderAtItsSettingAndTheHostStillEndsWithItsParent()
        {
            // Mono has no named pipes: the setting names a loopback net.tcp address instead.
            using (var program = new ProgramFolder(string.Format(CultureInfo.InvariantCulture, "<configuration><values><value name=\"image_provider_endpoint\" " +
                "value=\"net.tcp://127.0.0.1:{0}/Valvaren.Hrs.Services.Client.ImageProvider\" /></values></configuration>", HostProcessTests.FreePort())))
            {
                var imageProvider = program.Create<ImageProvider>();
                imageProvider.Start();
                try
                {
                    var uri = new Uri(string.Format(CultureInfo.InvariantCulture, "net.tcp://127.0.0.1:{0}/Valvaren.Hrs.Framework.VolumeService/1", HostProcessTests.FreePort()));
                    using (var parent = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false }))
                    using (var started = new ManualResetEvent(false))
                    using (var host = HostProcessTests.StartHost(program.Folder, uri + " " + parent.Id,
                        (sender, line) => { if (LocalProcessServiceRegistryClient.IsAddServiceMessage(line)) started.Set(); }))
                    {
                        try
                        {
                            Assert.True(started.WaitOne(TimeSpan.FromSeconds(60)), "no start line");
                            var volume = Guid.NewGuid();
                            var requested = string.Format(CultureInfo.InvariantCulture, "ImageProvider: loading volume {0} of study {1}", volume, StudyId);
                            using (var session = LocalVolumeServiceConfiguration.Create(uri).CreateClient())
                            {
                                session.ReconnectWithCallback(new DummyVolumeEventsCallback());
                                var client = session.ServiceSession;
                                client.LoadImages(new VolumeInformation(volume, StudyId, 1, new IntegerSize2(2, 2), 1, new Vector3(0, 0, 0), Depth,
                                    Modalities.CT, new RescaleSlopeAndIntercept(1, -1024, RescaleType.HounsfieldUnits), AnatomicalRegion.All, false,
                                    new ImmutableCollection<ImageId>(Ids())));
                                for (int i = 0; i < 100 && !imageProvider.Logged(requested); i++)
                                    Thread.Sleep(100);
                                Assert.True(imageProvider.Logged(requested), "the image provider was not asked");
                                Assert.Equal(Depth, client.ImagesToLoad());

                                // Mono closes a duplex channel only at its close timeout (a minute): the
                                // session here and the host's image provider channel close side by side,
                                // so the host may still need up to that minute once the session is closed.
                                parent.Kill();
                            }
                            Assert.True(host.WaitForExit(90000), "the host did not end with its parent");
                            Assert.Equal(0, host.ExitCode);
                        }
                        finally
                        {
                            if (!host.HasExited)
                                host.Kill();
                            if (!parent.HasExited)
                                parent.Kill();
                        }
                    }
                }
                finally
                {
                    imageProvider.Stop();
                }
            }
        }
    }
}
