using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

using Valvaren.Hrs.CliUtils;
using log4net;
using System.Windows.Threading;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// This class represents the base element of a managed tree.
    /// It holds all the necessary base functions for any presentation element being added to 
    /// the tree.
    /// </summary>
    internal abstract partial class SynchronizerBase : IPresentationElementEvents, IDisposable
    {
        #region Protected Members

        /// <summary>
        /// The invocation mode to be set whenever a new thread invocation is required.
        /// </summary>
        protected static ApplicationThread.InvocationMode _InvocationMode =
            ApplicationThread.InvocationMode.Asynchronous;

        /// <summary>
        /// The element being synchronized by this <see cref="SynchronizerBase"/>.
        /// </summary>
        protected readonly msclr.com.SequenceViewport _unmanagedNode;

        /// <summary>
        /// Boolean that specifies whether this hierarchy was disposed of or not.
        /// </summary>
        protected Boolean _disposed;
        #endregion
        #region Private/Internal Members
        /// <summary>
        /// A collection of children synchronizers.
        /// </summary>
        private readonly Dictionary<Guid, SynchronizerBase> _childrenSynchronizers =
            new Dictionary<Guid, SynchronizerBase>();

        /// <summary>
        /// A map containing all the node's addon synchronizers.
        /// </summary>
        private readonly Dictionary<Guid, AddonSynchronizerBase> _addonSynchronizers =
            new Dictionary<Guid, AddonSynchronizerBase>();

        /// <summary>
        /// Lock for all map access operations.
        /// </summary>
        private readonly object _mapLock = new object();

        #endregion

        /// <summary>
        /// Shuts down the synchronizer on the application thread.
        /// </summary>
        protected abstract void ShutdownSynchronizerHandler(object[] args);

        /// <summary>
        /// Creates a child synchronizer on the application thread.
        /// </summary>
        protected abstract void CreateChildSynchronizer(object[] args);

        #region Public Member Functions


        /// <summary>
        /// Usage: SynchronizerNodeManager.UnhookNodeFromManagedTree
        /// 
        /// This function creates a call into the application thread, 
        /// in order to unhook a synchronizer node and all associated managed elements
        /// from the managed tree root.
        /// </summary>
        internal void UnhookNodeFromManagedTree()
        {
            // The handler receives null as its argument array, so overrides of
            // UnhookNodeFromManagedTreeHandler must not index args.
            var function = new ApplicationThread.FunctionInvoke(UnhookNodeFromManagedTreeHandler);
            
            // With the default asynchronous mode this returns before the unhook has run on the
            // application thread.
            ApplicationThread.Execute(
                _InvocationMode,
                DispatcherPriority.Normal,
                function,
                null);
        }

        /// <summary>
        /// Usage: TryGetChildSynchronizer(Guid, bool, SynchronizerBase&)
        /// </summary>
        internal virtual Boolean TryGetChildSynchronizer(
            Guid guid,
            Boolean iterative,
            out SynchronizerBase synchronizer)
        {
            // The recursive search holds this node's lock and takes each child's lock in turn, so
            // here locks are taken parent before child.
            lock (_mapLock)
            {
                // On a miss TryGetValue leaves synchronizer null; a null value stored under the
                // key reads the same as a miss.
                _childrenSynchronizers.TryGetValue(guid, out synchronizer);

                // Descends only when the direct lookup failed. The search is depth first and
                // returns the first match in dictionary enumeration order, so a GUID present in
                // several subtrees gives no fixed result.
                if (synchronizer == null && iterative)
                {
                    foreach (var pair in _childrenSynchronizers)
                    {
                        // Every child entry must be non-null here. A failed child call writes null
                        // back, so after an unsuccessful loop synchronizer is null.
                        if (pair.Value.TryGetChildSynchronizer(guid, true, out synchronizer))
                            break;
                    }
                }

                return synchronizer != null;
            }
        }
        #endregion

        /// <summary>
        /// Empty in the base; args is null when this is reached through UnhookNodeFromManagedTree.
        /// </summary>
        protected virtual void UnhookNodeFromManagedTreeHandler(object[] args)
        {
        }
        #region IPresentationElementEvents Members

        /// <summary>
        /// Usage: SynchronizerNodeManager.ChildRemoved
        /// 
        /// This callback is invoked whenever a child is temporarily removed from the presentation element.
        /// </summary>
        protected virtual unsafe void ChildRemoved(HRS.IRenterixPEPresentationElement* child){}

        /// <summary>
        /// Usage: SynchronizerNodeManager.ChildRemoved
        /// 
        /// This is native object callback.
        /// This callback is invoked whenever a child is temporarily removed from the presentation element.
        /// </summary>
		#pragma warning disable 7025
        unsafe void IPresentationElementEvents.ChildRemoved(HRS.IRenterixPEPresentationElement* child)
        {
            // Each explicit interface method only forwards to its protected virtual hook, so
            // subclasses override the hook, whose base version ignores the event.
            ChildRemoved(child);            
        }
        #pragma warning restore 7025

        /// <summary>
        /// Usage: SynchronizerNodeManager.ChildAdded
        /// 
        /// This callback is invoked whenever a child is added to the presentation element.
        /// </summary>
        protected virtual unsafe void ChildAdded(HRS.IRenterixPEPresentationElement* child){}

        /// <summary>
        /// Usage: SynchronizerNodeManager.ChildAdded
        /// 
        /// This is native object callback. 
        /// This callback is invoked whenever a child is added to the presentation element.
        /// </summary>
		#pragma warning disable 7025
        unsafe void IPresentationElementEvents.ChildAdded(HRS.IRenterixPEPresentationElement* child)
        {
            ChildAdded(child);            
        }
        #pragma warning restore 7025

        /// <summary>
        /// Usage: SynchronizerNodeManager.ChildReplaced
        /// 
        /// This callback is invoked whenever a child is removed and another added to the presentation element.
        /// </summary>
        protected virtual unsafe void ChildReplaced(
            HRS.IRenterixPEPresentationElement* first, 
            HRS.IRenterixPEPresentationElement* second){}

        /// <summary>
        /// Usage: SynchronizerNodeManager.ChildReplaced
        /// 
        /// This is native object callback. 
        /// This callback is invoked whenever a child is removed and another added to the presentation element.
        /// </summary>
		#pragma warning disable 7025
        unsafe void IPresentationElementEvents.ChildReplaced(
            HRS.IRenterixPEPresentationElement* first,
            HRS.IRenterixPEPresentationElement* second)
        {
            ChildReplaced(first, second);            
        }
        #pragma warning restore 7025

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddonBound
        /// 
        /// This callback is invoked whenever an addon is bound to the presentation element.
        /// </summary>
        protected virtual unsafe void AddonBound(HRS.IRenterixPEAddonEventInfo* eventInfo){}

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddonBound
        /// 
        /// This is native object callback.
        /// This callback is invoked whenever an addon is bound to the presentation element.
        /// </summary>
		#pragma warning disable 7025
        unsafe void IPresentationElementEvents.AddonBound(HRS.IRenterixPEAddonEventInfo* eventInfo)
        {
            AddonBound(eventInfo);            
        }
        #pragma warning restore 7025

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddonUnbound
        /// 
        /// This callback is invoked whenever an addon is unbound from the presentation element.
        /// </summary>
        protected virtual unsafe void AddonUnbound(HRS.IRenterixPEAddonEventInfo* eventInfo){}

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddonUnbound
        /// 
        /// This is native object callback.
        /// This callback is invoked whenever an addon is unbound from the presentation element.
        /// </summary>
		#pragma warning disable 7025
        unsafe void IPresentationElementEvents.AddonUnbound(HRS.IRenterixPEAddonEventInfo* eventInfo)
        {
            AddonUnbound(eventInfo);            
        }
        #pragma warning restore 7025

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddonReplaced
        /// 
        /// This callback is invoked whenever an addon is bound to the presentation element, replacing another addon.
        /// </summary>
        protected virtual unsafe void AddonReplaced(HRS.IRenterixPEAddonEventInfo* eventInfo){}

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddonReplaced
        /// 
        /// This is native object callback.
        /// This callback is invoked whenever an addon is bound to the presentation element, replacing another addon.
        /// </summary>
		#pragma warning disable 7025
        unsafe void IPresentationElementEvents.AddonReplaced(HRS.IRenterixPEAddonEventInfo* eventInfo)
        {
            AddonReplaced(eventInfo);           
        }
        #pragma warning restore 7025

        /// <summary>
        /// Usage: SynchronizerNodeManager.Advised
        /// 
        /// This callback is invoked whenever an advise happens in this hierarchy.
        /// </summary>
        protected virtual void Advised(){}

        /// <summary>
        /// Usage: SynchronizerNodeManager.Advised
        /// 
        /// This is native object callback.
        /// This callback is invoked whenever an advise happens in this hierarchy.
        /// </summary>
		#pragma warning disable 7025
        void IPresentationElementEvents.Advised()
        {
            Advised();
        }
        #pragma warning restore 7025

        #endregion

        /// <summary>
        /// Usage: SynchronizerNodeManager.RemoveChildSynchronizer(array<Object^>^)
        /// 
        /// Removes a child synchronizer from the children synchronizers map. The array of arguments
        /// should be composed the following way:
        /// 
        /// args[0] = GUID of the element to be removed.
        /// args[1] = TRUE to release memory, FALSE otherwise.
        /// </summary>
        protected virtual void RemoveChildSynchronizer(object[] args)
        {
            // args must hold a Guid at index 0 and a bool at index 1; a wrong type throws
            // InvalidCastException and a null element throws NullReferenceException.
            var guid = (Guid)args[0];
            var collect = (bool)args[1];

            SynchronizerBase synchronizer = null;

            // Only direct children are searched; an unknown GUID is ignored and no collection
            // runs.
            if (TryGetChildSynchronizer(guid, false, out synchronizer))
            {
                // The entry leaves the map before disposal, and Dispose runs after the lock is
                // released, so in this path the child's teardown does not run under this node's
                // lock.
                RemoveChildSynchronizer(guid);
                synchronizer.Dispose();

                //Reclaim memory if required to do so
                if (collect) CollectManagedMemory();
            }
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.RemoveChildSynchronizer(Guid)
        /// 
        /// Removes a child synchronizer from the children synchronizers map.
        /// </summary>
        protected void RemoveChildSynchronizer(Guid id)
        {
            // Removing an absent id is a no-op.
            lock (_mapLock) _childrenSynchronizers.Remove(id);
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.CreateAddonSynchronizer(array<Object^>^)
        /// </summary>
        protected virtual void CreateAddonSynchronizer(object[] args)
        {
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.CreateAddonSynchronizer(_GUID*, msclr::com::ptr<IRenterixPEPresentationElement>)
        /// </summary>
        protected virtual unsafe void CreateAddonSynchronizer(
            _GUID* roleId, 
            HRS.IRenterixPEPresentationElement* addon)
        {
            // The native GUID and pointer become a managed Guid and a SequenceViewport before the
            // thread hop; the handler receives them as args[0] and args[1].
            var args = new object[] { GuidUtil.FromGUID(roleId), new msclr.com.SequenceViewport(addon) };
            // This method group binds to the object[] overload, the one matching the delegate, not
            // to this pointer overload.
            var function = new ApplicationThread.FunctionInvoke(CreateAddonSynchronizer);

            ApplicationThread.Execute(
                _InvocationMode,
                DispatcherPriority.Normal,
                function,
                args);
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.RemoveAddonSynchronizer(array<Object^>^)
        /// 
        /// Removes an addon synchronizer from the addon synchronizers map. The array of arguments
        /// should be composed the following way:
        /// 
        /// args[0] = GUID of the element to be removed.
        /// args[1] = TRUE to shut the synchronizer down, FALSE otherwise.
        /// </summary>
        protected virtual void RemoveAddonSynchronizer(object[] args)
        {
            // Same layout as the child case: Guid at args[0], bool at args[1]; wrong types throw
            // on the cast.
            var id = (Guid)args[0];
            var shutdown = (bool)args[1];

            AddonSynchronizerBase synchronizer = null;

            if (TryGetAddonSynchronizer(id, out synchronizer))
            {
                // The entry is removed even when shutdown is false; the addon is then dropped from
                // the map without being disposed.
                RemoveAddonSynchronizer(id);

                if (shutdown)synchronizer.Dispose();
            }
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.RemoveAddonSynchronizer(Guid)
        /// 
        /// Removes an addon synchronizer from the addon synchronizers map.
        /// </summary>
        protected void RemoveAddonSynchronizer(Guid id)
        {
            lock (_mapLock) _addonSynchronizers.Remove(id);
        }

        /// <summary>
        /// Usage: RemoveAddonSynchronizer(_GUID*, bool, bool)
        /// </summary>
        protected virtual unsafe void RemoveAddonSynchronizer(_GUID* roleId, bool shutdown, bool synchronous)
        {
            // Matches the layout RemoveAddonSynchronizer(object[]) expects.
            var args = new object[] { GuidUtil.FromGUID(roleId), shutdown };
            ApplicationThread.FunctionInvoke thread_invoke = null;

            // Synchronous makes the caller wait for the removal; otherwise the shared
            // _InvocationMode decides. Both branches run the same handler.
            if (synchronous)
            {
                thread_invoke = new ApplicationThread.FunctionInvoke(RemoveAddonSynchronizer);
                
                ApplicationThread.Execute(
                    ApplicationThread.InvocationMode.Synchronous,
                    DispatcherPriority.Normal,
                    thread_invoke,
                    args);
            }
            else
            {
                thread_invoke = new ApplicationThread.FunctionInvoke(RemoveAddonSynchronizer);

                ApplicationThread.Execute(
                    _InvocationMode,
                    DispatcherPriority.Normal,
                    thread_invoke,
                    args);
            }
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.ShutdownChildrenSynchronizers
        /// 
        /// Shuts down all children synchronizers.
        /// </summary>
        protected void ShutdownChildrenSynchronizers()
        {
            // Children are disposed while this node's lock is held, so their own teardown runs
            // under it.
            lock (_mapLock)
            {
                // A null child entry throws here, unlike the addon shutdown, which skips nulls.
                foreach (var pair in _childrenSynchronizers)
                    pair.Value.Dispose();

                // Clearing after the loop avoids changing the dictionary during enumeration, which
                // would throw. If a child's Dispose throws, the map keeps all entries, including
                // disposed ones.
                _childrenSynchronizers.Clear();
            }
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.ChildSynchronizerExists(Guid)
        /// 
        /// Determines whether a child synchronizer exists.
        /// </summary>
        protected Boolean ChildSynchronizerExists(Guid id)
        {
            lock (_mapLock)
                return _childrenSynchronizers.ContainsKey(id);
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddChildSynchronizer(Guid, SynchronizerBase)
        /// 
        /// Adds a child synchronizer to the children synchronizers map.
        /// </summary>
        protected void AddChildSynchronizer(Guid id, SynchronizerBase synchronizer)
        {
            // The indexer replaces an existing entry for the same id without disposing it.
            lock (_mapLock) _childrenSynchronizers[id] = synchronizer;
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.GetAllChildrenSynchronizers(Collection<SynchronizerBase>)
        /// 
        /// Gets all the children synchronizers.
        /// </summary>
        protected void GetAllChildrenSynchronizers(Collection<SynchronizerBase> synchronizers)
        {
            // Appends to the caller's collection without clearing it; the copy lets the caller
            // walk the children without holding the lock.
            lock (_mapLock)
                foreach (var pair in _childrenSynchronizers)
                    synchronizers.Add(pair.Value);
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.CreateDefaultAddonSynchronizers
        /// 
        /// Creates the default addon synchronizers for the current synchronizer node.
        /// </summary>
        protected virtual void CreateDefaultAddonSynchronizers()
        {
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.ShutdownAddonSynchronizers
        /// 
        /// Shuts down all addon synchronizers.
        /// </summary>
        protected virtual void ShutdownAddonSynchronizers()
        {
            lock (_mapLock)
            {
                foreach (var pair in _addonSynchronizers)
                    if (pair.Value != null) pair.Value.Dispose();

                _addonSynchronizers.Clear();
            }
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.AddAddonSynchronizer
        /// 
        /// Adds a new addon synchronizer to the addon synchronizer map.
        /// </summary>
        protected void AddAddonSynchronizer(Guid id, AddonSynchronizerBase addonsynchronizer)
        {
            // Replaces an existing entry without disposing it; null values are accepted and
            // skipped at shutdown.
            lock (_mapLock) _addonSynchronizers[id] = addonsynchronizer;
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.GetAddonSynchronizer(Guid)
        /// 
        /// Gets a addon synchronizer given its GUID.
        /// </summary>
        protected AddonSynchronizerBase GetAddonSynchronizer(Guid id)
        {
            // Throws KeyNotFoundException for an unknown id; use TryGetAddonSynchronizer when
            // absence is expected.
            lock (_mapLock)
                return _addonSynchronizers[id];
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.TryGetAddonSynchronizer
        /// 
        /// Attempts to load the addon synchronizer.
        /// </summary>
        protected Boolean TryGetAddonSynchronizer(Guid id, out AddonSynchronizerBase synchronizer)
        {
            // Returns false with a null synchronizer on a miss.
            lock (_mapLock)
                return _addonSynchronizers.TryGetValue(id, out synchronizer);
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.CreateAssociatedSynchronizers
        /// 
        /// Creates children and addon synchronizers.
        /// </summary>
        protected void CreateAssociatedSynchronizers()
        {
            // Children are created before the default addons.
            CreateChildrenSynchronizers();
            CreateDefaultAddonSynchronizers();
        }

        /// <summary>
        /// Usage: SynchronizerNodeManager.CollectManagedMemory
        /// 
        /// Collects managed memory.
        /// </summary>
        protected static void CollectManagedMemory()
        {
            // Objects freed only after their finalizers run are reclaimed by the next pass, and
            // the second round catches objects released by the first round's finalizers.
            // WaitForPendingFinalizers blocks the calling thread until the queue drains.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }

        #region Protected Member Functions

        /// <summary>
        /// Usage: SynchronizerNodeManager.Dispose(Boolean)
        /// 
        /// Protected implementation of Dispose.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)]Boolean disposing)
        {
            // With disposing false nothing is released. Only the node itself is released here;
            // children and addons are shut down through their own methods.
            if (disposing)
            {
                // The release sits in a finally block because a thread abort cannot interrupt a
                // running finally block, so once started the release completes.
                try { }
                finally
                {
                    _unmanagedNode.Dispose();
                }
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            //Release unmanaged resources.
            Dispose(true);

            //Make sure finalization never runs since unmanaged resources
            //were released.
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    internal class EventResume
    {
        /// <summary>
        /// Private constructor to this utility class.
        /// </summary>
        private EventResume()
        { 
        }
    }
}
