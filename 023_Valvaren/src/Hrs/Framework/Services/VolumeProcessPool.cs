/*
 * Keeps one external volume process per volume id and routes every service call for that volume
 * through it, with a small stack of prelaunched spare processes so a new volume rarely waits for a
 * launch. Callers get a cached client per volume from GetVolumeService, and its query method goes
 * through CallServiceProcess. On the first call for a volume, CallServiceProcess takes a spare (or
 * launches one), allocates it to the request and records it in the active pool. Releasing a volume
 * either disposes its process at once or, if the session still reports background work, parks it
 * until a dispatcher timer finds the work done. A later call for a parked volume takes the process
 * back instead of allocating a new one. Per-volume reader-writer locks, a pool-wide reader-writer
 * lock and plain monitors on the dictionaries guard this shared state.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Valvaren.Hrs.Core.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Core.Data;
using System.Collections;
using System.Globalization;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Locks are taken in one order: the volume's own lock, then _activePoolLock, then the
    /// _pendingDeallocationPool monitor. Both reader-writer kinds are built with recursion support,
    /// which AllocateProcess and the release inside ReleaseUnusedProcesses rely on when they take a
    /// write lock already held, or upgraded from, by their caller.
    /// </summary>
    public sealed class VolumeProcessPool : IVolumeProcessPool, IVolumeProcessManager, IDispatcherObject, IDisposable
    {
        /// <summary>
        /// Being a struct, a failed TryGetValue leaves a default value whose Process and
        /// GatedLoadRequests are null.
        /// </summary>
        private struct ProcessInfo
        {
            public ProcessInfo(IVolumeProcess process, GatedLoadRequests gatedLoadRequests)
                : this()
            {
                Process = process;
                GatedLoadRequests = gatedLoadRequests;
            }

            public IVolumeProcess Process { get; private set; }
            public GatedLoadRequests GatedLoadRequests { get; private set; }
        }

        /// <summary>
        /// Records which loader request the cached client's query method was built for, so a later
        /// request that does not equal it can be detected and the query method rebuilt.
        /// </summary>
        private class ClientVolumeReferencePair
        {
            private readonly VolumeLoaderRequest _volumeLoaderRequest;

            public ClientVolumeReferencePair(VolumeLoaderRequest volumeLoaderRequest, VolumeServiceClient volumeClient)
            {
                _volumeLoaderRequest = volumeLoaderRequest;
                Client = volumeClient;
            }

            public VolumeServiceClient Client { get; private set; }

            public VolumeLoaderRequest VolumeLoaderRequest
            {
                get { return _volumeLoaderRequest; }
            }
        }

        private static readonly log4net.ILog _Log = log4net.LogManager.GetLogger(typeof(VolumeProcessPool));
        /// <summary>
        /// Target size of the spare stack that the background launcher keeps topped up.
        /// </summary>
        private const int _MinimumInactivePoolCount = 2;
        private const int _SleepMillisecondsBeforeLaunchingInactiveProcesses = 8000;
        private const int _SleepMillisecondsBetweenLaunchingInactiveProcessesAttempts = 2000;

        private readonly CreateVolumeProcess _createVolumeProcess;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Spare processes not yet allocated to a volume; guarded by its own monitor, which the
        /// background launcher also holds while it creates processes.
        /// </summary>
        private readonly Stack<IVolumeProcess> _inactivePool = new Stack<IVolumeProcess>();

        private readonly ReaderWriterLockSlim _activePoolLock
            = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Volume id to allocated process; read and written only under _activePoolLock.
        /// </summary>
        private readonly Dictionary<string, ProcessInfo> _activePool = new Dictionary<string, ProcessInfo>();

        /// <summary>
        /// Released processes whose session still had background work; guarded by its own monitor
        /// and emptied by the dispatcher timer.
        /// </summary>
        private readonly Dictionary<string, ProcessInfo> _pendingDeallocationPool = new Dictionary<string, ProcessInfo>();
        /// <summary>
        /// Changed only on the dispatcher thread, so bindings to Processes see updates on their own
        /// thread.
        /// </summary>
        private readonly ObservableCollection<string> _observableProcesses;
        private readonly ReadOnlyObservableCollection<string> _readOnlyObservableProcesses;
        /// <summary>
        /// Millisecond tick of each volume's last completed call or allocation, kept under
        /// _activePoolLock and read by ReleaseUnusedProcesses to find idle volumes.
        /// </summary>
        private readonly Dictionary<string, long> _lastUsed = new Dictionary<string, long>();

        /// <summary>
        /// One state client per volume id; RefersTo is checked for null wherever it is read.
        /// </summary>
        private readonly Dictionary<string, Reference<VolumeServiceStateClient>> _volumeServiceStateClients
            = new Dictionary<string, Reference<VolumeServiceStateClient>>();

        private readonly DispatcherTimer _pendingDeallocationTimer;

        private ReentranceLock _getProcessReentranceLock = new ReentranceLock(ReentranceLockPolicy.NoReentranceOnSameThread);
        /// <summary>
        /// Created on first use by GetLock and kept until Dispose, so every call for the same id
        /// gets the same lock object.
        /// </summary>
        private readonly IDictionary<string, ReaderWriterLockSlim> _volumeLockDictionary = new Dictionary<string, ReaderWriterLockSlim>();
        /// <summary>
        /// One client per volume id, dropped by RemoveUnavailableClientsFromDictionary once it is
        /// unavailable or its volume has no active process.
        /// </summary>
        private readonly IDictionary<string, ClientVolumeReferencePair> _clientDictionary = new Dictionary<string, ClientVolumeReferencePair>();

        /// <summary>
        /// Set during Dispose to end the background launcher loop after its current sleep.
        /// </summary>
        private bool _dontLaunchAsyncInactivePool;
        private delegate void LaunchInactiveProcessesAsyncCaller(int countRequested);
        /// <summary>
        /// Lets LaunchInactiveProcessesCaller see whether the launcher is still running, so only
        /// one runs at a time.
        /// </summary>
        private IAsyncResult _lastInactiveProcessLaunchCaller;

        private bool _disposed = false;

        public VolumeProcessPool(CreateVolumeProcess createVolumeProcess, TimeSpan checkForDeallocationTime)
        {
            if (createVolumeProcess == null) throw new ArgumentNullException("createVolumeProcess");

            _createVolumeProcess = createVolumeProcess;
            // Needs a running WPF Application, since Application.Current is null without one.
            _dispatcher = System.Windows.Application.Current.Dispatcher;
            _observableProcesses = new ObservableCollection<string>();
            _readOnlyObservableProcesses = new ReadOnlyObservableCollection<string>(_observableProcesses);
            // The launcher first sleeps eight seconds, so spares appear some time after
            // construction rather than at once.
            LaunchInactiveProcessesCaller();
            // This DispatcherTimer constructor starts the timer at once. Its first tick finds the
            // pending pool empty and stops it, and ReleaseProcessInternal starts it again whenever
            // a process is parked.
            _pendingDeallocationTimer = new DispatcherTimer(checkForDeallocationTime, DispatcherPriority.Normal,
                                                            DeallocateCompletedProcessesPendingDeallocation, _dispatcher);
        }

        /// <summary>
        /// The finalizer path releases nothing; it only marks the pool disposed, as Dispose(false)
        /// skips all cleanup.
        /// </summary>
        ~VolumeProcessPool()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns the cached per-volume client, creating and connecting it on first use.
        /// </summary>
        public IVolumeServiceClient GetVolumeService(VolumeLoaderRequest loaderRequest)
        {
            return GetVolumeServiceClient(loaderRequest);
        }

        /// <summary>
        /// Returns false for a volume whose process is parked pending deallocation, as only the
        /// active pool is checked.
        /// </summary>
        public bool IsProcessAllocatedAndNotReleased(string volumeId)
        {
            _Log.Info("Volume Process Pool: IsProcessAllocatedAndNotReleased " + volumeId);

            ThrowIfDisposed();

            if (volumeId == null) throw new ArgumentNullException("volumeId");

            // The volume read lock makes this wait while an allocation or release holds that
            // volume's write lock.
            ReaderWriterLockSlim volumeLock = GetLock(volumeId);
            volumeLock.EnterReadLock();
            try
            {
                _activePoolLock.EnterReadLock();
                try
                {
                    return _activePool.ContainsKey(volumeId);
                }
                finally
                {
                    _activePoolLock.ExitReadLock();
                }
            }
            finally
            {
                volumeLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Builds the delegate the client uses for every service call; the loader request is
        /// captured, so each client pair is tied to the request it was built for.
        /// </summary>
        private Action<Action<IVolumeServiceSessionClient>> GetProcessHostedServiceQueryMethod(VolumeLoaderRequest loaderRequest)
        {
            ThrowIfDisposed();

            Action<Action<IVolumeServiceSessionClient>> serviceQuery = (serviceCall) =>
            {
                try
                {
                    CallServiceProcess(loaderRequest, serviceCall);
                }
                catch (VolumeServiceAvailabilityException)
                {
                    // Runs after CallServiceProcess has let go of all its locks, so the release
                    // can take the volume write lock. The state client is then told to notify, and
                    // the exception still reaches the caller.
                    ReleaseProcessAndInvalidateState(loaderRequest.VolumeId);
                    throw;
                }
            };

            return serviceQuery;
        }

        public bool ReleaseProcess(string volumeId)
        {
            bool released = ReleaseProcessInternal(volumeId);

            // Public releases also drop cached clients whose volume no longer has a process, so
            // the next GetVolumeService builds and connects a fresh one.
            RemoveUnavailableClientsFromDictionary();

            return released;
        }

        /// <summary>
        /// Returns false when the volume has no active process, including when its process is only
        /// parked. Returns true once the process is either disposed or parked.
        /// </summary>
        private bool ReleaseProcessInternal(string volumeId)
        {
            _Log.Info("Volume Process Pool: ReleaseProcess " + volumeId);

            ThrowIfDisposed();

            if (volumeId == null) throw new ArgumentNullException("volumeId");

            // Suspended before any lock is taken, so state updates stop even while this waits for
            // a running call to finish.
            VolumeServiceStateClient client = GetExistingVolumeServicesStatesClient(volumeId);
            if (client != null)
            {
                client.Suspend = true;
            }

            IVolumeServiceSessionClient sessionClient = null;
            ReaderWriterLockSlim volumeLock = GetLock(volumeId);
            // The write lock waits for every call under the volume's read lock to end, and blocks
            // new ones until the process is gone from the active pool.
            volumeLock.EnterWriteLock();
            try
            {
                ProcessInfo processInfo;
                _activePoolLock.EnterWriteLock();
                try
                {
                    if (!_activePool.TryGetValue(volumeId, out processInfo))
                    {
                        return false;
                    }
                    _activePool.Remove(volumeId);
                    _lastUsed.Remove(volumeId);
                }
                finally
                {
                    _activePoolLock.ExitWriteLock();
                }

                // A VolumeServiceAvailabilityException from reading the channel leaves
                // sessionClient null, so an unreachable process is disposed at once rather than
                // parked.
                try
                {
                    sessionClient = processInfo.Process.VolumeServiceSessionChannel;
                    if (sessionClient != null)
                    {
                        // The wrapper's HandleServiceCall swallows non-critical exceptions thrown
                        // by calls made through it.
                        sessionClient = new ExceptionCatchingVolumeServiceSession(sessionClient);
                    }
                }
                catch (VolumeServiceAvailabilityException)
                { }

                if (sessionClient == null || !sessionClient.HasBackgroundWork())
                {
                    DeallocateProcess(volumeId, processInfo);
                }
                else
                {
                    lock (_pendingDeallocationPool)
                    {
                        // A volume can be parked only once; a second park for the same id throws
                        // rather than overwriting the first entry.
                        if (_pendingDeallocationPool.ContainsKey(volumeId))
                        {
                            throw new ArgumentException(
                                "Process for " + volumeId.ToString(CultureInfo.InvariantCulture)
                                    + " is already pending deallocation");
                        }
                        _pendingDeallocationPool.Add(volumeId, processInfo);

                        // Guarded by the same object the tick handler locks, so a start here and a
                        // stop there cannot interleave.
                        lock (_pendingDeallocationTimer)
                        {
                            _pendingDeallocationTimer.Start();
                        }
                    }
                }
            }
            finally
            {
                volumeLock.ExitWriteLock();
            }

            return true;
        }

        /// <summary>
        /// Used when a call or a user cancel finds the process unusable. It releases through the
        /// internal path, so the client cache is not swept here, and it then forces the state
        /// client to notify that its states changed.
        /// </summary>
        private void ReleaseProcessAndInvalidateState(string volumeId)
        {
            ReleaseProcessInternal(volumeId);

            VolumeServiceStateClient client = GetExistingVolumeServicesStatesClient(volumeId);
            if (client != null)
            {
                client.ForceNotifyStatesChanged();
            }
        }

        /// <summary>
        /// Releases every active volume whose last use is at or before now minus
        /// maxTimeSinceLastUsed, skipping any volume still in a call.
        /// </summary>
        public void ReleaseUnusedProcesses(TimeSpan maxTimeSinceLastUsed)
        {
            _Log.Info("Volume Process Pool: ReleaseUnusedProcesses");

            ThrowIfDisposed();

            // Despite the name this is a cutoff time, not a span. With the tick count at 100000 ms
            // and a limit of 30 s, the cutoff is 70000: a volume last used at 65000 or at 70000 is
            // released, one used at 80000 is kept.
            long maxTicksSinceLastUsed = Ticks.TickCountInMilliseconds - (long)Math.Floor(maxTimeSinceLastUsed.TotalMilliseconds);
            var toRelease = new List<string>();
            _activePoolLock.EnterReadLock();
            try
            {
                // The first pass only snapshots candidate ids under the pool read lock, so no
                // volume lock is taken while the pool lock is held.
                foreach (var volume in _lastUsed)
                {
                    if (volume.Value <= maxTicksSinceLastUsed)
                    {
                        toRelease.Add(volume.Key);
                    }
                }
            }
            finally
            {
                _activePoolLock.ExitReadLock();
            }
            // The second pass rechecks each volume under its locks, because a call may have used
            // it or released it since the snapshot was taken, or may still be running (a reader of
            // the volume lock; no new call can start while the upgradeable lock is held here). A
            // missing key means it was already released.
            foreach (string volumeId in toRelease)
            {
                // Upgradeable locks let ReleaseProcess upgrade to the write locks it needs, since
                // both lock kinds allow recursion.
                ReaderWriterLockSlim volumeLock = GetLock(volumeId);
                volumeLock.EnterUpgradeableReadLock();
                try
                {
                    _activePoolLock.EnterUpgradeableReadLock();
                    try
                    {
                        // make sure the volume isn't in use, hasn't been used in the meantime (or already released)
                        try
                        {
                            if (volumeLock.CurrentReadCount > 0 || _lastUsed[volumeId] > maxTicksSinceLastUsed)
                            {
                                continue;
                            }
                        }
                        catch (KeyNotFoundException)
                        {
                            continue;
                        }
                        // Each release also sweeps the client cache, and one more sweep follows
                        // the loop for the case where nothing was released.
                        ReleaseProcess(volumeId);
                    }
                    finally
                    {
                        _activePoolLock.ExitUpgradeableReadLock();
                    }
                }
                finally
                {
                    volumeLock.ExitUpgradeableReadLock();
                }
            }

            RemoveUnavailableClientsFromDictionary();
        }

        /// <summary>
        /// Returns null when the volume has no state client or its Reference holds null.
        /// </summary>
        private VolumeServiceStateClient GetExistingVolumeServicesStatesClient(string volumeId)
        {
            VolumeServiceStateClient volumeServiceStateClient;
            lock (_volumeServiceStateClients)
            {
                volumeServiceStateClient = null;
                if (_volumeServiceStateClients.ContainsKey(volumeId))
                {
                    volumeServiceStateClient = _volumeServiceStateClients[volumeId].RefersTo;
                }
            }
            return volumeServiceStateClient;
        }

        /// <summary>
        /// Creates the state client on first request and reuses it afterwards. Its factory and
        /// freeze action both go back through GetVolumeServiceClient for this request, so they
        /// reach the current cached client.
        /// </summary>
        public VolumeServiceStateClient GetVolumeServiceState(VolumeLoaderRequest loaderRequest)
        {
            VolumeServiceStateClient volumeServiceStateClient;
            lock (_volumeServiceStateClients)
            {
                volumeServiceStateClient = GetExistingVolumeServicesStatesClient(loaderRequest.VolumeId);

                if (volumeServiceStateClient == null)
                {
                    Func<IVolumeStates> volumeServiceStatesComsFactory = () => GetVolumeServiceClient(loaderRequest);
                    Action freezeClientAndUpdateClients = () => ForceUnresourceableClientToBeUnavailableAndInvalidateState(loaderRequest);
                    volumeServiceStateClient = new VolumeServiceStateClient(volumeServiceStatesComsFactory, freezeClientAndUpdateClients, _dispatcher);
                    // A copy of the id string is stored as the key.
                    _volumeServiceStateClients[String.Copy(loaderRequest.VolumeId)] = new Reference<VolumeServiceStateClient>(volumeServiceStateClient);
                }
            }

            return volumeServiceStateClient;
        }

        /// <summary>
        /// Keeps one client per volume id. A request that does not equal the stored one keeps the
        /// same cached client entry but gets a query method rebuilt for the new request.
        /// </summary>
        private VolumeServiceClient GetVolumeServiceClient(VolumeLoaderRequest loaderRequest)
        {
            VolumeServiceClient client;
            lock (_clientDictionary)
            {
                Action actionOnCancelByUser = null;
                string volumeId = String.Copy(loaderRequest.VolumeId);

                ClientVolumeReferencePair orig;
                if (!_clientDictionary.TryGetValue(volumeId, out orig))
                {
                    var processHostedServiceQueryMethod = GetProcessHostedServiceQueryMethod(loaderRequest);
                    Action<Action<IVolumeServiceSessionClient>> serviceQueryMethod = processHostedServiceQueryMethod;
                    // A user cancel releases the volume's process and forces the state client to
                    // notify.
                    if(actionOnCancelByUser == null) actionOnCancelByUser = () => ReleaseProcessAndInvalidateState(volumeId);
                    var newClient = new VolumeServiceClient(serviceQueryMethod, actionOnCancelByUser);
                    orig = new ClientVolumeReferencePair(loaderRequest, newClient);
                    _clientDictionary.Add(volumeId, orig);

                    VolumeServiceClient connectingClient = orig.Client;
                    try
                    {
                        // A failed first connect is swallowed, so the client is still cached and
                        // returned. The next sweep of RemoveUnavailableClientsFromDictionary drops
                        // it if it reports itself unavailable or no process is active.
                        connectingClient.Connect();
                    }
                    catch (VolumeServiceAvailabilityException)
                    { }
                }
                else if (!orig.VolumeLoaderRequest.Equals(loaderRequest))
                {
                    var processHostedServiceQueryMethod = GetProcessHostedServiceQueryMethod(loaderRequest);
                    IDictionary<string, ClientVolumeReferencePair> clientDictionary = _clientDictionary;
                    string key = volumeId;
                    ClientVolumeReferencePair replacementPair = new ClientVolumeReferencePair(loaderRequest,
                        orig.Client.WithServiceQueryMethod(processHostedServiceQueryMethod));
                    clientDictionary[key] = orig = replacementPair;
                }

                client = orig.Client;
            }

            return client;
        }

        private void ForceUnresourceableClientToBeUnavailableAndInvalidateState(VolumeLoaderRequest loaderRequest)
        {
            VolumeServiceClient client = GetVolumeServiceClient(loaderRequest);
            client.ForceUnavailable();
        }

        private void RemoveUnavailableClientsFromDictionary()
        {
            IList<string> unavailableRemovableKeys;
            lock (_clientDictionary)
            {
                // IsProcessAllocatedAndNotReleased takes each volume's read lock while this
                // monitor is held. A client whose volume has no active process is dropped even
                // when it reports itself available.
                unavailableRemovableKeys = _clientDictionary.Where(item => !item.Value.Client.IsAvailable || !IsProcessAllocatedAndNotReleased(item.Key)).Select(item => item.Key).ToList();
                foreach (string key in unavailableRemovableKeys)
                {
                    _clientDictionary.Remove(key);
                }
            }
        }

        /// <summary>
        /// Finds or allocates the volume's process, runs the call on its session channel and stamps
        /// the volume's last use. It then resumes the volume's state client, which AllocateProcess
        /// and a release had suspended.
        /// </summary>
        private void CallServiceProcess(VolumeLoaderRequest loaderRequest, Action<IVolumeServiceSessionClient> serviceCall)
        {
            // Entered before any volume lock and exited before the state client is touched, under
            // the policy given at its construction.
            _getProcessReentranceLock.Enter();
            try
            {
                ReaderWriterLockSlim volumeLock = GetLock(loaderRequest.VolumeId);
                bool volumeReadLockHeld = false;
                // An upgradeable lock admits one holder at a time, so two first calls for the same
                // volume cannot both find it missing and allocate two processes.
                volumeLock.EnterUpgradeableReadLock();
                try
                {
                    IVolumeProcess volumeProcess;
                    _activePoolLock.EnterUpgradeableReadLock();
                    try
                    {
                        ProcessInfo volumeProcessInfo;
                        if (_activePool.TryGetValue(loaderRequest.VolumeId, out volumeProcessInfo))
                        {
                            volumeProcess = volumeProcessInfo.Process;
                        }
                        else
                        {
                            // Upgrading both locks shuts out readers of this volume and of the
                            // pool while the process is moved back from the parked pool or
                            // allocated.
                            volumeLock.EnterWriteLock();
                            try
                            {
                                _activePoolLock.EnterWriteLock();
                                try
                                {
                                    lock (_pendingDeallocationPool)
                                    {
                                        // A parked process is taken back as it is, keeping its
                                        // loaded state, rather than being disposed and replaced.
                                        if (_pendingDeallocationPool.TryGetValue(loaderRequest.VolumeId, out volumeProcessInfo))
                                        {
                                            volumeProcess = volumeProcessInfo.Process;
                                            _pendingDeallocationPool.Remove(loaderRequest.VolumeId);
                                            _activePool.Add(loaderRequest.VolumeId, volumeProcessInfo);
                                        }
                                        else
                                        {
                                            // This either pops a spare or launches a process on
                                            // this thread, which can take as long as a process
                                            // launch.
                                            volumeProcess = GetAvailableProcess();
                                            try
                                            {
                                                AllocateProcess(volumeProcess, loaderRequest);
                                            }
                                            catch (Exception exception)
                                            {
                                                // Dispose of the process if anything went wrong (will now be unusable)
                                                volumeProcess.Dispose();
                                                if (exception.IsCritical()) throw;
                                                // Non-critical allocation failures become
                                                // VolumeServiceAvailabilityException, which the
                                                // query closure catches to release the volume and
                                                // invalidate its state.
                                                throw new VolumeServiceAvailabilityException(
                                                    "Exception occurred whilst allocating volume process", exception);
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    _activePoolLock.ExitWriteLock();
                                }
                            }
                            finally
                            {
                                volumeLock.ExitWriteLock();
                            }
                        }
                    }
                    finally
                    {
                        _activePoolLock.ExitUpgradeableReadLock();
                    }

                    lock (_clientDictionary)
                    {
                        ClientVolumeReferencePair orig;
                        // When the cached pair for this volume holds a request that does not equal
                        // this one, this request's images are loaded into the process's session
                        // before the call.
                        if (_clientDictionary.TryGetValue(loaderRequest.VolumeId, out orig) && !orig.VolumeLoaderRequest.Equals(loaderRequest))
                        {
                            loaderRequest.LoadImages(volumeProcess.VolumeServiceSessionChannel);
                        }
                    }
                    // Taking the read lock before leaving the upgradeable one downgrades without a
                    // gap. Other calls for the volume can then run alongside this one, while a
                    // release still waits for it to end.
                    volumeLock.EnterReadLock();
                    volumeLock.ExitUpgradeableReadLock();
                    // Tells the outer finally that the upgradeable lock has already been left.
                    volumeReadLockHeld = true;
                    try
                    {
                        serviceCall(volumeProcess.VolumeServiceSessionChannel);

                        // The time is stamped after the call, so a long-running call does not make
                        // the volume look idle to ReleaseUnusedProcesses, and before the read lock is
                        // left, so no release can come between the call's end and its stamp.
                        _activePoolLock.EnterWriteLock();
                        try
                        {
                            _lastUsed[loaderRequest.VolumeId] = Ticks.TickCountInMilliseconds;
                        }
                        finally
                        {
                            _activePoolLock.ExitWriteLock();
                        }
                    }
                    finally
                    {
                        volumeLock.ExitReadLock();
                    }

                }
                finally
                {
                    // Reached with the upgradeable lock still held only when something before the
                    // downgrade threw, such as a failed allocation.
                    if (!volumeReadLockHeld) volumeLock.ExitUpgradeableReadLock();
                }
            }
            finally
            {
                _getProcessReentranceLock.Exit();
            }

            // Reached only after the call succeeded, since an exception skips this. It creates the
            // state client if needed.
            VolumeServiceStateClient client = GetVolumeServiceState(loaderRequest);
            client.Suspend = false;
        }

        /// <summary>
        /// Returns a default MemoryUsage for a volume with no active process, parked ones included.
        /// </summary>
        public MemoryUsage GetMemoryUsage(string volumeId)
        {
            _Log.Info("Volume Process Pool: GetMemoryUsage " + volumeId);

            ThrowIfDisposed();

            if (volumeId == null) throw new ArgumentNullException("volumeId");

            ReaderWriterLockSlim volumeLock = GetLock(volumeId);
            volumeLock.EnterReadLock();
            try
            {
                _activePoolLock.EnterReadLock();
                try
                {
                    ProcessInfo processInfo;

                    return _activePool.TryGetValue(volumeId, out processInfo)
                               ? processInfo.Process.MemoryUsage
                               : new MemoryUsage();
                }
                finally
                {
                    _activePoolLock.ExitReadLock();
                }
            }
            finally
            {
                volumeLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread for the life of the pool. After an initial eight-second
        /// wait it tops the spare stack up to countRequested every two seconds. It stops only when
        /// Dispose sets the flag.
        /// </summary>
        private void LaunchInactiveProcesses(int countRequested)
        {
            _Log.Info("Volume Process Pool: LaunchInactiveProcesses.Wait ");
            Thread.Sleep(_SleepMillisecondsBeforeLaunchingInactiveProcesses);
            while (!_dontLaunchAsyncInactivePool)
            {
                lock (_inactivePool)
                {
                    // Launch new processes to match countRequested
                    if (_inactivePool.Count < countRequested)
                    {
                        int count = 0;
                        // The flag is checked again inside the loop so that a Dispose, which waits
                        // on this monitor, stops further launches.
                        while (!_dontLaunchAsyncInactivePool && _inactivePool.Count < countRequested)
                        {
                            // Counts attempts, not successes. With an empty stack and two
                            // requested, two successes log 2/2, and so does a success followed by
                            // a failure.
                            count++;
                            try
                            {
                                _inactivePool.Push(CautiouslyInvokeCreateProcess());
                            }
                            catch (VolumeServiceAvailabilityException ex)
                            {
                                _Log.Info("Volume Process Pool: LaunchInactiveProcesses Failed");
                                _Log.Warn("Could not speculatively launch volume process", ex);
                                // On the first failure the launcher stops trying for this round
                                // and tries again after the two-second sleep. GetAvailableProcess
                                // waits on the same monitor meanwhile.
                                break;
                            }
                        }
                        _Log.InfoFormat(CultureInfo.InvariantCulture,
                            "Volume Process Pool: LaunchInactiveProcesses.Launch {0}/{1}", count, countRequested);
                    }
                }
                Thread.Sleep(_SleepMillisecondsBetweenLaunchingInactiveProcessesAttempts);
            }
        }

        /// <summary>
        /// Starts the background launcher unless one is still running. As the launcher loops until
        /// disposal, later calls normally return at once.
        /// </summary>
        private void LaunchInactiveProcessesCaller()
        {
            if (_lastInactiveProcessLaunchCaller != null && !_lastInactiveProcessLaunchCaller.IsCompleted)
            {
                // do not queue multiple sleeps
                return;
            }

            var caller = new LaunchInactiveProcessesAsyncCaller(LaunchInactiveProcesses);
            // EndInvoke as the completion callback ends the asynchronous call; the result is kept
            // only to test IsCompleted.
            _lastInactiveProcessLaunchCaller = caller.BeginInvoke(_MinimumInactivePoolCount, caller.EndInvoke, null);
        }

        /// <summary>
        /// Prefers a spare from the stack, launches one synchronously when none is left, and always
        /// asks for the stack to be refilled.
        /// </summary>
        private IVolumeProcess GetAvailableProcess()
        {
            IVolumeProcess volumeProcess = null;

            lock (_inactivePool)
            {
                if (_inactivePool.Count > 0)
                {
                    while (volumeProcess == null)
                    {
                        volumeProcess = _inactivePool.Pop();    // protect against dodgy launch
                    }
                }
            }
            if (volumeProcess == null)
            {
                volumeProcess = CautiouslyInvokeCreateProcess();
            }

            LaunchInactiveProcessesCaller();

            return volumeProcess;
        }

        /// <summary>
        /// Exceptions for which IsCritical is true, and VolumeServiceAvailabilityException, pass
        /// through unchanged. Any other exception is wrapped in VolumeServiceAvailabilityException,
        /// the one type callers here catch.
        /// </summary>
        private IVolumeProcess CautiouslyInvokeCreateProcess()
        {
            try
            {
                return _createVolumeProcess();
            }
            catch (VolumeServiceAvailabilityException)
            {
                throw;
            }
            catch (Exception exception)
            {
                if (exception.IsCritical()) throw;
                throw new VolumeServiceAvailabilityException("Exception occurred whilst starting volume process", exception);
            }
        }

        /// <summary>
        /// Called from CallServiceProcess while it already holds this volume's write lock and
        /// _activePoolLock's write lock. Entering the write lock again here relies on recursion
        /// support.
        /// </summary>
        private void AllocateProcess(IVolumeProcess process, VolumeLoaderRequest volumeLoaderRequest)
        {
            VolumeServiceStateClient client = GetVolumeServiceState(volumeLoaderRequest);
            // Suspended while the process is prepared; CallServiceProcess resumes it after the
            // first call succeeds.
            client.Suspend = true;

            // We do this explicitly, rather than allowing it to be done as a side-effect of LoadRequests.SetCallback
            // since the geometry will be (potentially) different for a given loader requests; even when the the points
            // from which it was generated are the same.
            process.SetCallback(client);

            volumeLoaderRequest.LoadImages(process.VolumeServiceSessionChannel);

            // GatedLoadRequests is owned by the ProcessInfo and disposed with it in
            // DeallocateProcess.
            var gatedLoadRequests = new GatedLoadRequests(volumeLoaderRequest, process, new TimeSinceLastAccessGateStrategy(250),
                250);

            var processInfo = new ProcessInfo(process, gatedLoadRequests);

            _activePoolLock.EnterWriteLock();
            try
            {
                // The id copy is used both as the dictionary key and in the dispatcher action, so
                // the pool and the observable list hold the same string.
                var captureVolumeIdCopy = String.Copy(volumeLoaderRequest.VolumeId);

                _activePool.Add(captureVolumeIdCopy, processInfo);
                _dispatcher.ExecuteOnDispatcherThread(() =>
                {
                    _observableProcesses.Add(captureVolumeIdCopy);
                });

                // Stamping at allocation keeps a freshly allocated volume from counting as idle
                // before its first call completes.
                _lastUsed[captureVolumeIdCopy] = Ticks.TickCountInMilliseconds;
            }
            finally
            {
                _activePoolLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Called with the volume already out of the active pool, or from Dispose. It disposes the
        /// gate before the process that the gate was built with.
        /// </summary>
        private void DeallocateProcess(string volumeId, ProcessInfo processInfo)
        {
            if (processInfo.GatedLoadRequests != null)
            {
                processInfo.GatedLoadRequests.Dispose();
            }

            processInfo.Process.Dispose();

            // As in AllocateProcess, the observable collection is changed on its dispatcher's thread.
            _dispatcher.ExecuteOnDispatcherThread(() => _observableProcesses.Remove(volumeId));
        }

        /// <summary>
        /// Runs on the dispatcher thread on each tick. Processes whose session has no more
        /// background work are disposed, and the timer stops once nothing is left parked.
        /// </summary>
        private void DeallocateCompletedProcessesPendingDeallocation(object sender, EventArgs args)
        {
            lock (_pendingDeallocationPool)
            {
                // The matches are copied to a list first, since entries cannot be removed from the
                // dictionary while it is being enumerated.
                var completed = new List<KeyValuePair<string, ProcessInfo>>(_pendingDeallocationPool.Where(
                    p =>
                        // When ready any servers relying on the process will be gone, so no need to check explicitly here
                    !p.Value.Process.VolumeServiceSessionChannel.HasBackgroundWork()));
                completed.ForEach(p =>
                {
                    DeallocateProcess(p.Key, p.Value);
                    _pendingDeallocationPool.Remove(p.Key);
                });
                lock (_pendingDeallocationTimer)
                {
                    if (_pendingDeallocationPool.Count == 0
                        && _pendingDeallocationTimer.IsEnabled)
                    {
                        _pendingDeallocationTimer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Locks are looked up under the dictionary monitor, so concurrent first calls for one id
        /// share the single lock created.
        /// </summary>
        private ReaderWriterLockSlim GetLock(string volumeId)
        {
            lock (_volumeLockDictionary)
            {
                if (_volumeLockDictionary.ContainsKey(volumeId))
                {
                    return _volumeLockDictionary[volumeId];
                }

                var volumeLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
                _volumeLockDictionary[String.Copy(volumeId)] = volumeLock;
                return volumeLock;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Suspends and forgets state clients, then disposes active processes, locks, parked
        /// processes and spares in that order. The finalizer path skips all of this.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _Log.Info("Volume Process Pool: DisposePool");

                if (disposing)
                {
                    lock (_volumeServiceStateClients)
                    {
                        foreach (var volumeServiceStateClient in _volumeServiceStateClients.Values)
                        {
                            VolumeServiceStateClient client = volumeServiceStateClient.RefersTo;
                            if (client != null)
                            {
                                client.Suspend = true;
                            }
                        }
                        _volumeServiceStateClients.Clear();
                    }

                    // Active processes are disposed under the pool write lock, which waits for any
                    // call that still holds it.
                    _activePoolLock.EnterWriteLock();
                    try
                    {
                        foreach (var processInfo in _activePool)
                        {
                            DeallocateProcess(processInfo.Key, processInfo.Value);
                        }
                        _activePool.Clear();
                    }
                    finally
                    {
                        _activePoolLock.ExitWriteLock();
                    }
                    // Disposed before the volume locks; any later call that reaches it throws
                    // ObjectDisposedException from the lock itself.
                    _activePoolLock.Dispose();

                    lock (_volumeLockDictionary)
                    {
                        foreach (ReaderWriterLockSlim volumeLock in _volumeLockDictionary.Values)
                        {
                            volumeLock.Dispose();
                        }
                        _volumeLockDictionary.Clear();
                    }

                    _dispatcher.ExecuteOnDispatcherThread(() => _observableProcesses.Clear());

                    lock (_pendingDeallocationTimer)
                    {
                        _pendingDeallocationTimer.Stop();
                    }
                    lock (_pendingDeallocationPool)
                    {
                        foreach (var processInfo in _pendingDeallocationPool)
                        {
                            DeallocateProcess(processInfo.Key, processInfo.Value);
                        }
                        _pendingDeallocationPool.Clear();
                    }

                    lock (_inactivePool)
                    {
                        foreach (var volumeProcess in _inactivePool)
                        {
                            if (volumeProcess != null)
                                volumeProcess.Dispose();
                        }
                        _inactivePool.Clear();

                        // Set under the spare-stack monitor, which the launcher holds while
                        // launching, so no spare is pushed after this clear.
                        _dontLaunchAsyncInactivePool = true;
                    }

                    _getProcessReentranceLock.Dispose();
                    // Cleared so the disposed lock cannot be entered again by mistake.
                    _getProcessReentranceLock = null;

                    lock (_clientDictionary)
                    {
                        _clientDictionary.Clear();
                    }
                }
            }

            // Set on every call, including the finalizer path, so later public calls through
            // ThrowIfDisposed fail.
            _disposed = true;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("Cannot invoke method upon disposed object");
            }
        }
        #endregion

        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
        }

        public ReadOnlyObservableCollection<string> Processes
        {
            get { return _readOnlyObservableProcesses; }
        }

        /// <summary>
        /// Wraps a session so that background-work checks during release cannot throw out of
        /// ReleaseProcessInternal while it holds the volume write lock.
        /// </summary>
        private class ExceptionCatchingVolumeServiceSession : DecoratedVolumeServiceSessionProxy
        {
            private readonly IVolumeServiceSessionClient _serviceSession;

            public ExceptionCatchingVolumeServiceSession(IVolumeServiceSessionClient serviceSession)
            {
                _serviceSession = serviceSession;
            }

            protected override Action<Action<IVolumeServiceSessionClient>> QueryServiceMethod
            {
                get
                {
                    // Calls go straight to the wrapped session; only HandleServiceCall adds the
                    // exception handling.
                    return serviceCall => serviceCall(_serviceSession);
                }
            }

            protected override void HandleServiceCall(Action serviceCall)
            {
                try
                {
                    serviceCall();
                }
                catch (Exception exception)
                {
                    // Critical exceptions still propagate; all others are dropped.
                    if (exception.IsCritical()) throw;
                }
            }
        }
    }
}
