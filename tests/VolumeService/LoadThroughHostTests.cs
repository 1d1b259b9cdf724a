using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Config;
using SAL;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Tests.Framework;
using Xunit;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

namespace Tests.VolumeService
{
    public class LoadThroughHostTests
    {
        /// <summary>
        /// A load asked of the host process goes to the image provider at the address the
        /// image_provider_endpoint setting gives (settings.xml beside Valvaren.Hrs.dll, read by the
        /// provider's host here and by the host process from the same folder), and the host still
        /// ends with its parent. No image comes back here: the provider's AsynchronousRequestProcessor
        /// needs ContextApplication/ApplicationSettings, whose settings providers need PresentationCore.
        /// </summary>
        [Fact]
        public void ALoadGoesFromTheHostToTheImageProviderAtItsSettingAndTheHostStillEndsWithItsParent()
        {
            const long studyId = 7701;
            const int depth = 4;
            var ids = Enumerable.Range(0, depth).Select(z => new ImageId(0, "1.2.826.0.7." + studyId + "." + z)).ToArray();
            ImageStore.AddStudy(studyId, ids.Select((id, z) => new StoredImage
            {
                Id = id,
                Position = new Vector3(0, 0, z),
                SizeInPixels = new IntegerSize2(2, 2),
                Pixels = new byte[] { (byte)z, 0, 1, 0, 2, 0, 3, 0 }
            }).ToArray());
            var log = new MemoryAppender();
            BasicConfigurator.Configure(log);
            try
            {
                // Mono has no named pipes: the setting names a loopback net.tcp address instead.
                ApplicationServicesTests.WithSettings(string.Format(CultureInfo.InvariantCulture, "<configuration><values><value name=\"image_provider_endpoint\" " +
                    "value=\"net.tcp://127.0.0.1:{0}/Valvaren.Hrs.Services.Client.ImageProvider\" /></values></configuration>", HostProcessTests.FreePort()), () =>
                {
                    using (var imageProvider = new JalteNia.ImageProviderHost())
                    {
                        imageProvider.Start();

                        var uri = new Uri(string.Format(CultureInfo.InvariantCulture, "net.tcp://127.0.0.1:{0}/Valvaren.Hrs.Framework.VolumeService/1", HostProcessTests.FreePort()));
                        using (var parent = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false }))
                        using (var started = new ManualResetEvent(false))
                        using (var host = HostProcessTests.StartHost(uri + " " + parent.Id,
                            (sender, line) => { if (LocalProcessServiceRegistryClient.IsAddServiceMessage(line)) started.Set(); }))
                        {
                            try
                            {
                                Assert.True(started.WaitOne(TimeSpan.FromSeconds(60)), "no start line");
                                var volume = Guid.NewGuid();
                                var requested = string.Format(CultureInfo.InvariantCulture, "ImageProvider: loading volume {0} of study {1}", volume, studyId);
                                using (var session = LocalVolumeServiceConfiguration.Create(uri).CreateClient())
                                {
                                    session.ReconnectWithCallback(new DummyVolumeEventsCallback());
                                    var client = session.ServiceSession;
                                    client.LoadImages(new VolumeInformation(volume, studyId, 1, new IntegerSize2(2, 2), 1, new Vector3(0, 0, 0), depth,
                                        Modalities.CT, new RescaleSlopeAndIntercept(1, -1024, RescaleType.HounsfieldUnits), AnatomicalRegion.All, false,
                                        new ImmutableCollection<ImageId>(ids)));
                                    for (int i = 0; i < 100 && !log.GetEvents().Any(e => e.RenderedMessage == requested); i++)
                                        Thread.Sleep(100);
                                    Assert.Contains(log.GetEvents(), e => e.RenderedMessage == requested);
                                    Assert.Equal(depth, client.ImagesToLoad());

                                    // Mono closes a duplex channel only at its close timeout (a minute): the
                                    // session here and the host's image provider channel close side by side.
                                    parent.Kill();
                                }
                                Assert.True(host.WaitForExit(30000), "the host did not end with its parent");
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
                });
            }
            finally
            {
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(log);
                ImageStore.RemoveStudy(studyId);
            }
        }
    }
}
