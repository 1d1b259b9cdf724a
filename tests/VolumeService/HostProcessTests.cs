/*
 * Runs the local volume service executable as a child process and talks to it over net.tcp, and
 * uses reflection to test VolumeProcessPool without the WPF application its constructor needs.
 * StartHost and FreePort serve the process tests, which pass the host a service URI and a parent
 * pid. The host's start line on standard output, recognized by
 * LocalProcessServiceRegistryClient.IsAddServiceMessage, marks that the service is up.
 * PoolWithOneVolume and IdleProcess serve the pool tests: they fill the pool's private fields and
 * cover client lookup, release of idle processes, and process-list changes on the dispatcher
 * thread. The "sleep" and "mono" commands assume a Unix-like host with Mono installed.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Xunit;

namespace Tests.VolumeService
{
    public class HostProcessTests
    {
        /// <summary>
        /// The executable is expected in the given folder, which the tests set to the test output
        /// directory.
        /// </summary>
        internal static Process StartHost(string folder, string arguments, DataReceivedEventHandler output)
        {
            // Started as the program starts it (VolumeServiceHostProcessConfiguration): the exe
            // itself with "<uri> <parent pid>", standard output redirected.
            var process = new Process
            {
                StartInfo = new ProcessStartInfo(Path.Combine(folder, "Valvaren.Hrs.LocalVolumeService.exe"), arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                }
            };
            // The handler is attached before Start, and BeginOutputReadLine is called only after
            // Start as Process requires. Output lines then reach the handler asynchronously on
            // another thread.
            process.OutputDataReceived += output;
            process.Start();
            process.BeginOutputReadLine();
            return process;
        }

        /// <summary>
        /// Port 0 lets the operating system pick a free loopback port. The listener is stopped at
        /// once, so the host can bind the port afterwards.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void TheHostProcessAnnouncesItselfServesASessionAtItsUriAndEndsWithItsParent()
        {
            var uri = new Uri(string.Format(CultureInfo.InvariantCulture, "net.tcp://127.0.0.1:{0}/Valvaren.Hrs.Framework.VolumeService/1", FreePort()));

            // The host treats this sleeping process as its parent; killing it later is what should
            // end the host.
            using (var parent = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false }))
            using (var started = new ManualResetEvent(false))
            using (var host = StartHost(AppDomain.CurrentDomain.BaseDirectory, uri + " " + parent.Id,
                (sender, line) => { if (LocalProcessServiceRegistryClient.IsAddServiceMessage(line)) started.Set(); }))
            {
                try
                {
                    // The wait allows up to 60 seconds for the host to print its start line before
                    // any client connects.
                    Assert.True(started.WaitOne(TimeSpan.FromSeconds(60)), "no start line");

                    using (var session = LocalVolumeServiceConfiguration.Create(uri).CreateClient())
                    {
                        // Opens the session and connects it, as LocalVolumeProcess.SetCallback does.
                        session.ReconnectWithCallback(new DummyVolumeEventsCallback());
                        var client = session.ServiceSession;
                        // A host with no volume loaded reports no images to load and no background
                        // work.
                        Assert.Equal(0, client.ImagesToLoad());
                        Assert.False(client.HasBackgroundWork());
                        // No volume is loaded: the slice comes back whole, every pixel the no-data value.
                        using (var slice = client.RenderMpr(8, 6, Matrix44.Identity, ProjectionMode.Maximum, 1, 1f))
                        {
                            // 8 × 6 pixels at two bytes each is 96 bytes.
                            Assert.Equal(8 * 6 * 2, slice.SizeInBytes);
                            var pixels = new short[8 * 6];
                            Marshal.Copy(slice.Pointer, pixels, 0, pixels.Length);
                            // Each no-data pixel is 0xFFFF, which reads back as -1 once the bits
                            // are taken as a short through the unchecked cast.
                            Assert.All(pixels, pixel => Assert.Equal(unchecked((short)ushort.MaxValue), pixel));
                        }
                    }
                    // Once the session is closed, the host must still be running 1.5 seconds
                    // later, so closing a session does not end it.
                    Assert.False(host.WaitForExit(1500), "the host ended before its parent");

                    parent.Kill();
                    // After the parent is killed, the host must exit within 30 seconds with exit
                    // code 0.
                    Assert.True(host.WaitForExit(30000), "the host did not end with its parent");
                    Assert.Equal(0, host.ExitCode);
                }
                finally
                {
                    // Whatever is still running is killed, so a failed assert does not leave host
                    // or parent processes behind.
                    if (!host.HasExited)
                        host.Kill();
                    if (!parent.HasExited)
                        parent.Kill();
                }
            }
        }

        [Fact]
        public void WithAParentThatHasEndedTheHostStartsNoService()
        {
            // The wrong-argument-count path shows a MessageBox and waits for it to be closed, so it
            // is not run here; a parent pid that no longer runs ends Main without a service.
            int endedPid;
            // A short-lived process supplies a pid that no longer runs. Its output is read to the
            // end before WaitForExit, so a full pipe cannot block it.
            using (var ended = Process.Start(new ProcessStartInfo("mono", "--version") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                ended.StandardOutput.ReadToEnd();
                ended.WaitForExit();
                endedPid = ended.Id;
            }
            bool announced = false;
            // Port 1 is never served, because the host is expected to stop before it starts the
            // service.
            using (var host = StartHost(AppDomain.CurrentDomain.BaseDirectory, "net.tcp://127.0.0.1:1/Valvaren.Hrs.Framework.VolumeService/1 " + endedPid,
                (sender, line) => { if (LocalProcessServiceRegistryClient.IsAddServiceMessage(line)) announced = true; }))
            {
                Assert.True(host.WaitForExit(30000));
                // The parameterless WaitForExit also waits for the redirected output to drain, so
                // announced has its final value before the assert.
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
                Assert.False(announced);
            }
        }

        [Fact]
        public void OnlyTheExactStartLineCountsAsTheServiceStarting()
        {
            // DataReceivedEventArgs has no public constructor, so its non-public string
            // constructor is invoked to build event args for any line.
            var constructor = typeof(DataReceivedEventArgs).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
            Func<string, bool> isStart = line => LocalProcessServiceRegistryClient.IsAddServiceMessage((DataReceivedEventArgs)constructor.Invoke(new object[] { line }));

            // The start line itself is what the start test waits for.
            Assert.False(isStart(null));
            // A trailing space is enough to make a line differ from the start line, so it does not
            // count.
            Assert.False(isStart("Valvaren.Hrs.VolumeService:Started "));
        }

        [Fact]
        public void AVolumeAskedForWithAnotherRequestGetsTheClientMadeForThatRequest()
        {
            // The pool needs a WPF application to start, so only its client list is set up: one
            // client registered for the volume with one segmentation thread.
            var pool = (VolumeProcessPool)FormatterServices.GetUninitializedObject(typeof(VolumeProcessPool));
            var pairType = typeof(VolumeProcessPool).GetNestedType("ClientVolumeReferencePair", BindingFlags.NonPublic);
            // A dictionary from volume name to the pool's private pair type, created by reflection
            // because the pair type is not accessible.
            var clients = (IDictionary)Activator.CreateInstance(typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(typeof(string), pairType));
            typeof(VolumeProcessPool).GetField("_clientDictionary", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pool, clients);
            var region = new ReadWriteState<AnatomicalRegion>(AnatomicalRegion.Thorax);
            // The requests differ only in their thread count, which is what makes the pool build a
            // new client.
            Func<int, VolumeLoaderRequest> request = threads => new VolumeLoaderRequest(
                new ReadWriteState<VolumeInformation>(null).Derived(), "volume", threads, region, new Range(-1000, -500));
            var first = new VolumeServiceClient(call => { }, () => { });
            // The first client is registered for "volume" with a one-thread request.
            clients["volume"] = Activator.CreateInstance(pairType, request(1), first);

            // Asking with two threads must return a client other than the first one, and asking
            // again with two threads must return that same new client.
            var second = pool.GetVolumeService(request(2));
            Assert.NotSame(first, second);
            Assert.Same(second, pool.GetVolumeService(request(2)));
        }

        /// <summary>
        /// A process with no channel, zero memory usage and a Dispose that does nothing, so
        /// releasing it has no side effects.
        /// </summary>
        private sealed class IdleProcess : IVolumeProcess
        {
            public void SetCallback(IVolumeEvents callbackObject) { }
            public IVolumeServiceSessionClient VolumeServiceSessionChannel { get { return null; } }
            public MemoryUsage MemoryUsage { get { return new MemoryUsage(); } }
            public void Dispose() { }
        }

        /// <summary>
        /// The pool needs a WPF application to start, so its fields are set as the constructor and
        /// AllocateProcess would set them, with one volume "volume" last used a second ago.
        /// </summary>
        private static VolumeProcessPool PoolWithOneVolume(System.Windows.Threading.Dispatcher dispatcher)
        {
            // This builds the pool without running its constructor.
            var pool = (VolumeProcessPool)FormatterServices.GetUninitializedObject(typeof(VolumeProcessPool));
            Func<string, FieldInfo> field = name => typeof(VolumeProcessPool).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            // Fields typed as interfaces get a Dictionary with the interface's generic arguments;
            // all other fields get their own type through its parameterless constructor.
            foreach (var name in new[] { "_activePool", "_pendingDeallocationPool", "_observableProcesses", "_lastUsed", "_volumeServiceStateClients", "_volumeLockDictionary", "_clientDictionary" })
                field(name).SetValue(pool, Activator.CreateInstance(field(name).FieldType.IsInterface
                    ? typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(field(name).FieldType.GetGenericArguments()) : field(name).FieldType));
            // The recursive lock and the reentrance lock mirror the pool's own settings, so the
            // pool's code can take them as it normally would.
            field("_activePoolLock").SetValue(pool, new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion));
            field("_getProcessReentranceLock").SetValue(pool, new ReentranceLock(ReentranceLockPolicy.NoReentranceOnSameThread));
            field("_dispatcher").SetValue(pool, dispatcher);
            ((IDictionary)field("_activePool").GetValue(pool))["volume"] = Activator.CreateInstance(
                typeof(VolumeProcessPool).GetNestedType("ProcessInfo", BindingFlags.NonPublic), new IdleProcess(), null);
            ((IList)field("_observableProcesses").GetValue(pool)).Add("volume");
            // The read-only wrapper sits over the same observable collection, so Processes shows
            // every change the pool makes.
            field("_readOnlyObservableProcesses").SetValue(pool, new System.Collections.ObjectModel.ReadOnlyObservableCollection<string>(
                (System.Collections.ObjectModel.ObservableCollection<string>)field("_observableProcesses").GetValue(pool)));
            ((IDictionary)field("_lastUsed").GetValue(pool))["volume"] = Ticks.TickCountInMilliseconds - 1000;
            return pool;
        }

        [Fact]
        public void AVolumeWhoseServiceCallIsStillRunningIsNotReleasedAsUnused()
        {
            // The current thread's dispatcher is passed in, but no dispatcher loop runs in this
            // test.
            var pool = PoolWithOneVolume(System.Windows.Threading.Dispatcher.CurrentDispatcher);
            var request = new VolumeLoaderRequest(new ReadWriteState<VolumeInformation>(null).Derived(), "volume", 1,
                new ReadWriteState<AnatomicalRegion>(AnatomicalRegion.Thorax), new Range(-1000, -500));
            using (var inCall = new ManualResetEvent(false))
            using (var endCall = new ManualResetEvent(false))
            {
                // The service call signals that it has started, then blocks until endCall is set
                // or 2 seconds pass, which keeps the call in progress while the release pass runs.
                Action<IVolumeServiceSessionClient> serviceCall = session => { inCall.Set(); endCall.WaitOne(2000); };
                // CallServiceProcess is private, so it is invoked by reflection on a background
                // thread.
                var call = new Thread(() => typeof(VolumeProcessPool).GetMethod("CallServiceProcess", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(pool, new object[] { request, serviceCall })) { IsBackground = true };
                call.Start();
                Assert.True(inCall.WaitOne(2000));
                // The volume was last used a second ago, longer than the pass allows.
                var pass = new Thread(() => pool.ReleaseUnusedProcesses(TimeSpan.FromMilliseconds(100))) { IsBackground = true };
                pass.Start();
                // The 500 ms join gives the release pass time to run while the call is still in
                // progress, before endCall lets the call finish.
                pass.Join(500);
                endCall.Set();
                Assert.True(call.Join(2000) && pass.Join(2000), "the call or the pass did not end");
            }
            // The volume was idle past the limit but in use during the pass, so it must still be
            // allocated.
            Assert.True(pool.IsProcessAllocatedAndNotReleased("volume"), "the volume was released");
        }

        [Fact]
        public void AProcessReleasedFromAWorkerThreadLeavesTheProcessListOnTheDispatcherThread()
        {
            System.Windows.Threading.Dispatcher dispatcher = null;
            using (var started = new ManualResetEvent(false))
            using (var changed = new ManualResetEvent(false))
            {
                // The background thread captures its own dispatcher, signals started, and runs the
                // dispatcher loop, giving the pool a dispatcher on a thread other than the test's.
                new Thread(() => { dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher; started.Set(); System.Windows.Threading.Dispatcher.Run(); }) { IsBackground = true }.Start();
                Assert.True(started.WaitOne(2000));
                var pool = PoolWithOneVolume(dispatcher);
                bool onDispatcherThread = false;
                ((System.Collections.Specialized.INotifyCollectionChanged)pool.Processes).CollectionChanged += (sender, e) => { onDispatcherThread = dispatcher.CheckAccess(); changed.Set(); };
                try
                {
                    // The release runs on the test thread, so the list change has to be marshalled
                    // over to the dispatcher thread.
                    Assert.True(pool.ReleaseProcess("volume"));
                    Assert.True(changed.WaitOne(2000));
                    Assert.True(onDispatcherThread, "the list was changed on the releasing thread");
                    Assert.Empty(pool.Processes);
                }
                finally
                {
                    // InvokeShutdown stops the dispatcher loop, so the background thread can end.
                    dispatcher.InvokeShutdown();
                }
            }
        }
    }
}
