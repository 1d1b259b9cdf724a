using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Globalization;
using System.ServiceModel;
using System.Threading;

using Valvaren.Hrs.ResourceLifetimeManagement;
using log4net;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>Memory manager service.</summary>
    [ServiceBehavior
    (
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Single
    )]
    public class ResourceManager : IResourceManager
    {
        #region Fields

        /// <summary>
        /// Only this fraction of total physical memory is treated as available for distribution.
        /// </summary>
        private const double             _PhysicalMemoryFactor              =   0.95;
        private const long               _Max32ProcessSpaceToUseInKiloBytes = 1616128;
        /// <summary>
        /// 128 GiB expressed in KiB.
        /// </summary>
        private const long               _Max64ProcessSpaceToUseInKiloBytes = 1024 * 1024 * 128L * 1024;
        /// <summary>
        /// CleanUp withdraws reservations only when the broker leaves more than this many MB
        /// unfreed.
        /// </summary>
        private const long               _AllowedMegabytesShort             =      50;

        private static readonly ILog     _Log                               = LogManager.GetLogger(typeof(ResourceManager));

        // Lock object for _ReservedMemory, _ProcessesDeniedMemory
        private static                     object                           _LockObject          = new object();
        // Table of process Ids reserved memory (in kilobytes)
        private static readonly            Dictionary<int, long>            _ReservedMemory      = new Dictionary<int, long>();
        // Set of process Ids denied memory
        private static readonly            HashSet<int>                     _ProcessesDeniedMemory = new HashSet<int>();
        // Lock object for memory reservation/checking tasks
        private static                     object                           _CleanupLockObject   = new object();
        // Mono's counter of total physical memory, made on first use under Mono (see GetAvailableMemory).
        // Mono opens a counter on its first read, so that read is made here, before the counter is
        // shared between threads. A failed creation is not kept: the next use tries again.
        private static readonly            Lazy<PerformanceCounter>         _MonoTotalPhysicalMemory = new Lazy<PerformanceCounter>(() =>
        {
            var counter = new PerformanceCounter("Mono Memory", "Total Physical Memory");
            _ = counter.RawValue;
            return counter;
        }, LazyThreadSafetyMode.PublicationOnly);

        #endregion

        #region IResourceManager members

        /// <summary>True if the framework has detected a 64-bit executing environment.</summary>
        public virtual bool Is64Bit
        {
            get { return (IntPtr.Size == 8); }
        }

        /// <summary>
        /// Called to process a request for memory
        /// </summary>
        /// <param name="kilobytesRequested">The requested memory in kilobytes</param>
        /// <param name="processId">The id of the process making the request</param>
        /// <returns>True if memory is available, false otherwise</returns>
        public bool CanAllocate(long kilobytesRequested, int processId)
        {
            // Any grant or refusal updates the tables below. A process is never both reserved and
            // denied after this call.
            bool result;

            try
            {
                _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: The requested requirement is {0:#,0}KiB", kilobytesRequested);

                // Requests above the addressable limit are refused without asking the broker.
                if (kilobytesRequested > MaximumProcessSpaceToUseInKiloBytes)
                {
                    _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: The requested memory is larger than the maximum addressable process space");

                    result = false;
                }
                else
                {
                    // The requesting process is excluded, so its current working set is not
                    // counted against its own request.
                    long availableMemory = GetAvailableMemory(processId);

                    if (kilobytesRequested > availableMemory)
                    {
                        // Checked subtraction, so an extremely large request falls into the
                        // OverflowException handler and is refused.
                        long kilobytesShort = checked(kilobytesRequested - availableMemory);
                        long megabytesShort = kilobytesShort / 1024;
                        // Round up, megabytes short should be at least 1
                        if (kilobytesShort % 1024 != 0)
                            megabytesShort = checked(megabytesShort + 1);

                        // Granted only if the broker covers the whole shortfall.
                        result = TryToFree(megabytesShort) == 0;
                    }
                    else
                    {
                        _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: Sufficient memory available");
                        result = true;
                    }
                }
            }
            catch (OverflowException e)
            {
                _Log.ErrorFormat(CultureInfo.InvariantCulture, "ResourceManager: Overflow exception during request for {0:#,0}KiB", kilobytesRequested);
                _Log.Error(e);
                result = false;
            }

            if (result)
            {
                lock (_LockObject)
                {
                    // A new grant clears any earlier denial or revocation of this process.
                    if (_ProcessesDeniedMemory.Contains(processId))
                    {
                        _ProcessesDeniedMemory.Remove(processId);
                    }
                    // Replaces any earlier reservation instead of adding to it.
                    _ReservedMemory[processId] = kilobytesRequested;
                }

                _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: {0:#,0}KiB reserved for process ID {1}", kilobytesRequested, processId);
            }
            else
            {
                _Log.WarnFormat(CultureInfo.InvariantCulture, "ResourceManager: Could not allocate {0:#,0}KiB for process ID {1}", kilobytesRequested, processId);

                lock (_LockObject)
                {
                    // A refusal also drops an existing reservation, so a failed re-request loses
                    // the earlier grant.
                    _ProcessesDeniedMemory.Add(processId);
                    // Remove memory reservation if there was one
                    long kilobytesRemoved;
                    if (_ReservedMemory.TryGetValue(processId, out kilobytesRemoved))
                    {
                        _ReservedMemory.Remove(processId);

                        _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: Memory no longer reserved for process ID {0} ({1:#,0}KiB)", processId, kilobytesRemoved);
                    }
                }
            }

            return result;
        }

        /// <summary>Called to ask HRS if any memory was revoked for a process</summary>
        /// <param name="processId">The asking process Id</param>
        /// <returns>True if memory is available, false otherwise</returns>
        public bool CheckMemory(int processId)
        {
            // Check memory to see if it's possible we're going to revoke
            Action act = new Action(this.CleanUp);
            // Cleanup runs asynchronously, so this answer reflects state before it finishes. A
            // revocation it makes shows up on a later call. EndInvoke in the callback lets the
            // delegate complete; the exception CleanUp rethrows surfaces there and, already logged, is discarded.
            act.BeginInvoke(new AsyncCallback(ar => { try { act.EndInvoke(ar); } catch (Exception) { } }), null);

            bool result;
            long kilobytesReserved;
            lock (_LockObject)
            {
                // A process with no entry in either table counts as not denied.
                result = !_ProcessesDeniedMemory.Contains(processId);
                _ReservedMemory.TryGetValue(processId, out kilobytesReserved);
            }

            if (!result)
            {
                _Log.WarnFormat(CultureInfo.InvariantCulture, "ResourceManager: Can no longer provide {0:#,0}KiB for process ID {1}", kilobytesReserved, processId);
            }

            return result;
        }
        #endregion

        #region Protected members

        /// <summary>
        /// The maximum process workingset we will allow, which varies depending on whether
        /// we believe we're on 32-bit or 64-bit hardware
        /// </summary>
        protected long MaximumProcessSpaceToUseInKiloBytes
        {
            get { return Is64Bit ? _Max64ProcessSpaceToUseInKiloBytes : _Max32ProcessSpaceToUseInKiloBytes; }
        }

        /// <summary>
        /// Default method for getting the available memory for distribution
        /// </summary>
        /// <param name="processIdToExclude">Exclude this process Id from accounting</param>
        /// <returns>Available for distribution, in kilobytes</returns>
        protected virtual long GetAvailableMemory(int? processIdToExclude)
        {
            // Sum process WSs to get work set in use
            long kilobytesInUse;
            lock (_LockObject)
            {
                // Starts with every tracked id. Ids seen among the running processes are removed,
                // so only exited ones stay.
                HashSet<int> deadProcessIds = new HashSet<int>(_ReservedMemory.Keys.Concat(_ProcessesDeniedMemory));
                // Holding _LockObject here also covers the _ReservedMemory reads in
                // GetProcessWorkingSet.
                kilobytesInUse = Process.GetProcesses()
                    .Where(process =>
                    {
                        int id = process.Id;
                        // This removal happens inside Where. It relies on Sum enumerating every
                        // process once, before the dead-id loop runs.
                        deadProcessIds.Remove(id);
                        if (!processIdToExclude.HasValue)
                        {
                            return true;
                        }
                        return (id != processIdToExclude.Value);
                    })
                    .Sum(process => GetProcessWorkingSet(process));
                // Remove dead processes
                foreach (int processId in deadProcessIds)
                {
                    long kilobytesRemoved;
                    if (_ReservedMemory.TryGetValue(processId, out kilobytesRemoved))
                    {
                        _ReservedMemory.Remove(processId);

                        _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: Memory no longer reserved for process ID {0} ({1:#,0}KiB)", processId, kilobytesRemoved);
                    }

                    _ProcessesDeniedMemory.Remove(processId);
                }
            }

            // Total physical memory is assumed here to be in bytes, converted to KiB after the
            // 0.95 factor.
            // Mono can't load IPlatformServices (its DisableScreensaver takes a WPF Window) nor call
            // kernel32: there the runtime's own counter gives the figure.
            long physicalKilobytesAvailable = Convert.ToInt64(_PhysicalMemoryFactor * (VolumeServiceHelpers.IsMono ? (ulong)_MonoTotalPhysicalMemory.Value.RawValue : ApplicationServices.Instance.PlatformServices.TotalPhysicalMemory) / 1024);

            // For newer services, WPF etc use actual mem usage, not tracked resource allocations
            long valvarenKilobytesAvailable = checked(physicalKilobytesAvailable - (kilobytesInUse / 1024));

            // Don't give out more memory to simulators than they can address
            long result = Math.Min(valvarenKilobytesAvailable, MaximumProcessSpaceToUseInKiloBytes);

            // May be negative. It is capped at the addressable maximum, never floored at zero.
            return result;
        }
        #endregion

        #region Private members

        /// <summary>
        /// Gets memory reservation for a process if it exists and returns the larger of the memory reservation or
        /// the working set for the process.
        /// </summary>
        /// <param name="process">current process</param>
        /// <returns>working set for the process</returns>
        private static long GetProcessWorkingSet(Process process)
        {
            long kilobytesReserved;
            if (_ReservedMemory.TryGetValue(process.Id, out kilobytesReserved))
            {
                // A reserved process counts for its reservation until its real working set grows
                // past it. The reservation is in KiB, so it is scaled to bytes.
                return Math.Max(process.WorkingSet64, kilobytesReserved*1024);
            }
            return process.WorkingSet64;
        }

        /// <summary>Try to get more memory</summary>
        /// <param name="megabytesRequested">MB</param>
        /// <returns>Still needed in MB</returns>
        private static long TryToFree(long megabytesRequested)
        {
            // Nothing to free for zero or negative requests.
            if (megabytesRequested <= 0)
                return 0;

            long bytes;
            try
            {
                bytes = checked(megabytesRequested * 1024L * 1024L);
            }
            catch (OverflowException)
            {
                _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: Overflow attempting to free {0} MB", megabytesRequested);
                // A request too big to express in bytes is reported as entirely unmet.
                return megabytesRequested;
            }

            IMemoryBroker memoryBroker = ApplicationServices.Instance.MemoryBroker;
            MemoryPromise promise = memoryBroker.RequestMemory(bytes);

            // Whole MiB only. A promise 1 byte under the request rounds down and counts as short.
            long megabytesReceived = promise.Promised / 1024 / 1024;

            long megabytesRemaining = megabytesRequested - megabytesReceived;

            bool success = (megabytesRemaining <= 0);
            // The promise is marked used only when it covers the full request. A partial promise
            // is left unused.
            if (success)
                promise.Used = bytes;

            _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: Attempted to free {0:#,0}MiB; the request {1}",
                megabytesRequested,
                success
                    ? "SUCCEEDED"
                    : string.Format(CultureInfo.InvariantCulture, "FAILED ({0:#,0}MiB short)", megabytesRemaining));

            // Never negative, so callers can test for zero to mean success.
            return megabytesRemaining <= 0 ? 0 : megabytesRemaining;
        }

        /// <summary>Purge stale memory reservations</summary>
        private void CleanUp()
        {
            try
            {
                // TryEnter rather than Enter, so overlapping CheckMemory calls skip cleanup
                // instead of queueing behind one already running.
                if (Monitor.TryEnter(_CleanupLockObject))
                {
                    try
                    {
                        long kilobytesAvailable = GetAvailableMemory(null);

                        // doesn't quite account for VRAM, which might not be an issue
                        if (kilobytesAvailable < 0)
                        {
                            // Division comes before Abs, so a shortfall under 1 MiB becomes 0 and
                            // TryToFree returns at once.
                            long megabytesShort = Math.Abs(kilobytesAvailable / 1024);

                            long megabytesUnfulfilled = TryToFree(megabytesShort);

                            // if we're more than the allowable minimum short still, notify the simulators that they no longer have the resources they requested
                            if (megabytesUnfulfilled > _AllowedMegabytesShort)
                            {
                                // sort by largest memory request
                                lock (_LockObject)
                                {
                                    // Evaluated lazily inside the lock. Only the denied set
                                    // changes during the loop, so enumerating the reservations
                                    // stays valid.
                                    IEnumerable<KeyValuePair<int, long>> ordered =
                                        _ReservedMemory.OrderByDescending(pair => pair.Value);

                                    // clear out memory starting with the biggest until we're back to 0 memory short and notify / strip
                                    // of their reservation
                                    long kilobytesRemaining = megabytesUnfulfilled * 1024;
                                    foreach (KeyValuePair<int, long> mostMemory in ordered)
                                    {
                                        _Log.InfoFormat(CultureInfo.InvariantCulture, "ResourceManager: No longer have enough memory for process {0} ({1:#,0MiB})", mostMemory.Key, mostMemory.Value);
                                        // Denial is added without removing the reservation, so the
                                        // process stays counted until it re-requests or exits.
                                        _ProcessesDeniedMemory.Add(mostMemory.Key);

                                        // Subtracts each KiB reservation until the shortfall is
                                        // covered. The largest holders are revoked first.
                                        kilobytesRemaining -= mostMemory.Value;
                                        if (kilobytesRemaining <= 0)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Exit the lock
                        Monitor.Exit(_CleanupLockObject);
                    }
                }
            }
            catch (Exception e)
            {
                _Log.Fatal("Unhandled exception in ResourceManager.CleanUp:");
                _Log.Fatal(e);
                // Rethrown after logging. Run through BeginInvoke, it surfaces from EndInvoke on
                // the callback thread.
                throw;
            }
        }

        #endregion
    }
}
