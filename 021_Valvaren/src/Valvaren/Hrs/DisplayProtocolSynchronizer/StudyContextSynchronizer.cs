using System;
using System.Windows.Threading;
using HRS;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// Synchronizer that keeps one managed StudyContext in step with its unmanaged node. Shutdown
    /// runs through the application thread and is guarded so it runs at most once.
    /// </summary>
    internal sealed partial class StudyContextSynchronizer : SynchronizerBase
    {
        /// <summary>
        /// Set by CreateStudyContext, either to a new context or to one already in the root list,
        /// and set to null on shutdown.
        /// </summary>
        private StudyContext _studyContext;
        private readonly PresentationEventListener2 _eventListener;

        private void ShutdownSynchronizer()
        {
            // The invocation mode is taken from the base class, so whether this blocks until the
            // handler has run depends on that setting.
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal, new ApplicationThread.FunctionInvoke(ShutdownSynchronizerHandler), null);
        }

        /// <summary>
        /// Get the managed class that contains the synchronized properties
        /// </summary>
        internal StudyContext ManagedStudyContext
        {
            get
            {
                return _studyContext;
            }
        }

        ///////////////////////////////////////////////////////////////////
        // ShutdownSynchronizerHandler
        //
        // Performs any post-work that was not dispatchable from the
        // ShutdownSynchronizer method
        protected sealed override void ShutdownSynchronizerHandler(object[] args)
        {
            // Shutdown can be reached more than once, for example from Dispose and again from the
            // tree. The flag is set before any work so a second call does nothing.
            if (!_disposed)
            {
                _disposed = true;

                // Shutdown children synchronizers
                ShutdownChildrenSynchronizers();

                // Shutdown Addons
                ShutdownAddonSynchronizers();

                // Unhook the node and release this synchronizer from the tree
                UnhookNodeFromManagedTreeHandler(null);

                // Break ties between manage node and unmanaged node
                _studyContext = null;
            }
        }

        /////////////////////////////////////////////////////////////////
        // UnhookNodeFromManagedTreeHandler
        //
        // Removes a managed node from the tree.  This does not remove
        // the unmanaged siblings, ie readers and actions.
        protected sealed override void UnhookNodeFromManagedTreeHandler(object[] args)
        {
            if (_studyContext != null)
            {
                // The referenced studies are cleared before the context leaves the root list, so
                // the list never holds a context that still points at studies.
                _studyContext.Studies.Clear();
                // The Root property is typed more loosely than Root, so it is cast here. A null
                // root means the context was never attached, and the removal is skipped.
                Root root = (Root)(_studyContext.Root);

                if (root != null)
                    root.StudyContexts.Remove(_studyContext);

                _studyContext.DisplayProtocol = null;
            }
        }

        ///////////////////////////////////////////////////////////////////
        // AddonReplaced
        //
        // Remove the node, and apply the new node
        protected sealed override unsafe void AddonReplaced(IRenterixPEAddonEventInfo* element)
        {
            this.AddonUnbound(element);
            this.AddonBound(element);
        }

        //////////////////////////////////////////////////////////////////
        // Initialize
        //
        // Starts listening to the events of the unmanaged node.
        private void Initialize(object param)
        {
            // Tell the _eventListener to listen to our node.
            _eventListener.StartListening(this, _unmanagedNode);
        }

        ///////////////////////////////////////////////////
        // CreateStudyContext
        //
        // Handle the bind event to create a managed study context
        private void CreateStudyContext(object[] args)
        {
            var id = (Guid)args[0];
            var root = (Root)args[1];
            // A throwaway context with the same id is used as a probe, so this lookup depends on
            // StudyContext equality matching by id. Each id then appears in the root list at most
            // once.
            var existingStudyContextIdx = root.StudyContexts.IndexOf(new StudyContext(id));
            if (existingStudyContextIdx == -1)
            {
                // this StudyContext is a new one
                _studyContext = new StudyContext(id);

                // Create children synchronizers, if any
                CreateChildrenSynchronizers();

                // Create default Addon synchronizers
                CreateDefaultAddonSynchronizers();

                // Add to root StudyContexts list
                root.StudyContexts.Add(_studyContext);
            }
            else
            {
                // A context that is already present is reused and not added again. The children
                // and add-ons are still created, so they bind to the shared instance.
                _studyContext = root.StudyContexts[existingStudyContextIdx];
                // Create children synchronizers, if any
                CreateChildrenSynchronizers();

                // Create default Addon synchronizers
                CreateDefaultAddonSynchronizers();
            }
        }

        ///////////////////////////////////////////////
        // Dispose
        protected sealed override void Dispose(bool disposing)
        {
            // The nested finally blocks make sure the base dispose and the listener dispose still
            // run if shutdown throws.
            if (disposing)
            {
                try
                {
                    // Shutdown in the UI thread
                    ShutdownSynchronizer();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        _eventListener.Dispose();
                    }
                }
            }
            else
            {
                // On the finalizer path only the base class is told to clean up. Managed members
                // such as the listener may already have been finalized, so they are not touched.
                base.Dispose(false);
            }
        }
    }
}
