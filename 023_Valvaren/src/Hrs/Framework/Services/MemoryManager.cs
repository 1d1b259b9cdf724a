/*
 * Keeps a running list of memory reservations for this process and asks a separate resource
 * manager whether the process may grow. That manager is reached over a WCF channel, or under Mono
 * through an in-process ResourceManager. TryReserve sums the live reservations under one lock,
 * asks CanAllocate with the new total and, if granted, records a MemoryReservation whose Dispose
 * calls back into ReleaseReservedMemory to drop it from the list. The channel is created in the
 * constructor and closed only by an explicit Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using log4net;
using Valvaren.Hrs.Framework.Tools;
using Spring.Core;

namespace Valvaren.Hrs.Framework.Services
{
    public class MemoryManager : IMemoryManager, IDisposable
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(MemoryManager));
        /// <summary>
        /// Read once, so every CheckMemory and CanAllocate call identifies this process by the same
        /// id.
        /// </summary>
        private readonly int _processId = Process.GetCurrentProcess().Id;
        private bool _disposed;
        private ChannelFactory<IResourceManager> _resourceManagerFactory;
        private IResourceManager _resourceManager;

        /// <summary>
        /// Holds the reservations still live. An entry leaves only when its MemoryReservation is
        /// explicitly disposed, so a reservation that is merely finalized keeps counting toward the
        /// total.
        /// </summary>
        private readonly IList<IMemoryReservation> _memoryReservations =
            new List<IMemoryReservation>();

        private readonly object _memoryReservationLock = new object();

        /// <summary>
        /// Sums KilobytesReserved over the list, e.g. 300 and 200 give 500. An empty list returns 0
        /// up front because Aggregate without a seed throws on an empty sequence.
        /// </summary>
        private long CurrentlyReservedKilobytes
        {
            get
            {
                lock (_memoryReservationLock)
                {
                    if (_memoryReservations.Count == 0)
                    {
                        return 0;
                    }
                    try
                    {
                        // checked makes a sum past long.MaxValue throw instead of wrapping to a
                        // negative total.
                        return _memoryReservations.Select(reservation => reservation.KilobytesReserved)
                            .Aggregate((a,b) => checked(a + b));
                    }
                    catch (OverflowException e)
                    {
                        _Log.Error("MemoryManager: Overflow while calculating total reserved memory.");
                        _Log.Error(e);
                        throw; // Currently there is no way to recover from this exception
                    }
                }
            }
        }

        public MemoryManager()
        {
            CreateResourceManagerChannel();
        }

        /// <summary>
        /// Ask the resource manager whether this process is currently 
        /// allocated more than its recommended memory allotment.
        /// </summary>
        /// <returns></returns>
        public bool CheckMemory()
        {
            return _resourceManager.CheckMemory(_processId);
        }

        /// <summary>
        /// Ask the resource manager permission to allocate some amount of memory.
        /// </summary>
        /// <param name="kilobytesRequested"></param>
        /// <param name="reservation"></param>
        /// <returns></returns>
        public bool TryReserve(long kilobytesRequested, out IMemoryReservation reservation)
        {
            // Determine how much total memory this process would have reserved if this reservation succeeds.
            long memoryRequestKilobytes;
            // The lock covers the sum, the remote CanAllocate call and the Add, so two concurrent
            // requests cannot both be approved against the same old total. The property's own lock
            // on the same object is re-entered by this thread rather than blocking it.
            lock (_memoryReservationLock)
            {
                try
                {
                    // The resource manager is asked about the whole process total, not the
                    // increment: with 500 KB held, a 100 KB request sends 600. An
                    // OverflowException thrown inside the property's sum also lands in this catch,
                    // so overflow at either step yields false with a null reservation.
                    memoryRequestKilobytes = checked(CurrentlyReservedKilobytes + kilobytesRequested);
                }
                catch (OverflowException e)
                {
                    _Log.Error("MemoryManager: Overflow calculating requested memory.");
                    _Log.Error(e);
                    reservation = null;
                    return false;
                }

                if (!_resourceManager.CanAllocate(memoryRequestKilobytes, _processId))
                {
                    _Log.ErrorFormat("MemoryManager: Cannot reserve additional memory. Requested: {0}KB", kilobytesRequested);
                    reservation = null;
                    return false;
                }
                // ReleaseReservedMemory is passed in as the callback, so disposing the reservation
                // removes it from this list under the same lock.
                reservation = new MemoryReservation(kilobytesRequested, ReleaseReservedMemory);
                _memoryReservations.Add(reservation);
            }
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected IResourceManager ResourceManager
        {
            set { _resourceManager = value; }
            get { return _resourceManager; }
        }

        #region Protected

        /// <summary>
        /// _disposed is set on both paths, but the channel is closed only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    CloseResourceManagerChannel();
                }
            }
            _disposed = true;
        }

        protected void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("Cannot invoke method upon disposed object");
            }
        }

        #endregion

        /// <summary>
        /// Inner class that represents a memory reservation.
        /// </summary>
        private class MemoryReservation : IMemoryReservation, IDisposable
        {
            private Action<IMemoryReservation> _releaseMemory;

            public long KilobytesReserved { get; private set; }
            private bool _disposed;

            public MemoryReservation(long reservedMemoryInKilobytes, Action<IMemoryReservation> releaseMemory)
            {
                KilobytesReserved = reservedMemoryInKilobytes;
                _releaseMemory = releaseMemory;
            }

            ~MemoryReservation()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        // The callback runs once and is then dropped, so repeated Dispose calls do
                        // nothing. The finalizer path skips it, which leaves the entry in the
                        // manager's list.
                        _releaseMemory(this);
                        _releaseMemory = null;
                    }
                }
                _disposed = true;
            }
        }

        #region Private

        private void CreateResourceManagerChannel()
        {
            // Mono has no named-pipe transport to reach the resource manager's fixed net.pipe
            // address: there the ResourceManager's own class answers in this process.
            if (VolumeServiceHelpers.IsMono)
            {
                _resourceManager = new ResourceManager();
                return;
            }
            var endpointAddress = new EndpointAddress(ServiceUris.ResourceManagerUri);
            // The factory is kept alongside the channel so both can be closed later.
            _resourceManagerFactory = new ChannelFactory<IResourceManager>(VolumeServiceHelpers.LocalBinding, endpointAddress);
            _resourceManager = _resourceManagerFactory.CreateChannel();
        }

        private void CloseResourceManagerChannel()
        {
            // Dispose(bool) reaches this only while _disposed is still false, so a first disposal
            // passes this check.
            ThrowIfDisposed();

            // Under Mono the in-process ResourceManager has no channel to close.
            if (VolumeServiceHelpers.IsMono)
            {
                _resourceManager = null;
                return;
            }
            // The channel is closed before the factory that created it, and
            // CloseOrAbortOnException is used for both.
            if (_resourceManager != null)
            {
                ChannelHelpers.CloseOrAbortOnException(_resourceManager);
            }
            if (_resourceManagerFactory != null)
            {
                ChannelHelpers.CloseOrAbortOnException(_resourceManagerFactory);
            }

            _resourceManager = null;
            _resourceManagerFactory = null;
        }

        /// <summary>
        /// Removes the exact instance TryReserve handed out, since MemoryReservation keeps default
        /// reference equality; a second call for the same instance finds nothing and leaves the
        /// list unchanged.
        /// </summary>
        private void ReleaseReservedMemory(IMemoryReservation reservation)
        {
            lock (_memoryReservationLock)
            {
                _memoryReservations.Remove(reservation);
            }
        }

        #endregion
    }
}
