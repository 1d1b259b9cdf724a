using System;
using System.Windows.Threading;

using HRS;
using COM=System.Runtime.InteropServices;
using PMRoot=Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    using Valvaren.Hrs.CliUtils;

    /// <summary>
    /// Provides COM to CLR synchronization of a IMcKDPStage node and its children.
    /// </summary>
    internal sealed partial class StageSynchronizer : SynchronizerBase
    {
        private PMRoot.Stage _stage;
        private readonly PresentationElementListener _eventListener;


        /// <summary>
        /// Runs the shutdown handler on the application thread.
        /// </summary>
        private void InvokeShutdown()
        {
            ApplicationThread.FunctionInvoke shutdown = new ApplicationThread.FunctionInvoke(ShutdownSynchronizerHandler);
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal, shutdown, null);
        }


        /// <summary>
        /// Gets the managed stage node.
        /// </summary>
        internal PMRoot.Stage ManagedStage
        {
            get { return _stage;}
        }


        /// <summary>
        /// Overridden to perform additional clean-up of the underlying presentation manager node.
        /// 
        /// This implementation of shutdown contains and invokes:
        ///     ShutdownChildrenSynchronizers()
        ///     ShutdownAddonSynchronizers()
        ///     UnhookNodeFromManagedTreeHandler(null)
        ///     _stage = null
        /// </summary>
        protected override sealed void ShutdownSynchronizerHandler(object[] args)
        {
            // The flag makes repeat shutdowns no-ops; it is set first so re-entry during child
            // shutdown also returns early.
            if (!_disposed)
            {
                _disposed = true;

                // Children and add-ons are shut down before the stage is detached from its display
                // protocol, and the stage reference is cleared last because the unhook step reads
                // it.
                ShutdownChildrenSynchronizers();
                ShutdownAddonSynchronizers();
                UnhookNodeFromManagedTreeHandler(null);
                _stage = null;
            }
        }


        /// <summary>
        /// Removes the PM relationship between this stage and it's DP.
        /// </summary>
        protected override sealed void UnhookNodeFromManagedTreeHandler(object[] args)
        {
            PMRoot.DisplayProtocol displayProtocol;
            // Copied to a local so the null check and the removal work on one reference.
            PMRoot.Stage managedStage = _stage;

            if (managedStage != null)
            {
                displayProtocol = managedStage.DisplayProtocol;
                if (displayProtocol != null)
                {
                    displayProtocol.Stages.IndexOf(_stage);
                    displayProtocol.Stages.Remove(_stage);
                }
            }
        }


        /// <summary>
        /// A replace is handled as a remove of the old element followed by an add of the new one.
        /// </summary>
        protected override sealed unsafe void ChildReplaced(IRenterixPEPresentationElement* oldElement, IRenterixPEPresentationElement* newElement)
        {
            ChildRemoved(oldElement);
            ChildAdded(newElement);
        }


        /// <summary>
        /// Configure event/property registration.
        /// </summary>
        private void Initialize(object param)
        {
            _eventListener.StartListening(this, _unmanagedNode);
        }


        /// <summary>
        /// Moves the stage to the position given by the index in args[0].
        /// </summary>
        private void SetStagePosition(object[] args)
        {
            // After shutdown the stage is gone, so moves are ignored.
            if (_disposed)
                return;

            PMRoot.Stage managedStage = _stage;
            if (managedStage != null)
            {
                PMRoot.DisplayProtocol displayProtocol = managedStage.DisplayProtocol;

                int currentIndex = displayProtocol.Stages.IndexOf(managedStage);
                int index = (int)args[0];

                // An index past the end is clamped to the last slot, e.g. index 7 with 3 stages
                // becomes 2; an empty list gives 0.
                if (index > _stage.DisplayProtocol.Stages.Count - 1)
                    index = (_stage.DisplayProtocol.Stages.Count > 0) ? _stage.DisplayProtocol.Stages.Count - 1 : 0;

                // The stage must still be in its protocol's list; otherwise Move would get -1.
                if (currentIndex == -1)
                throw new InvalidOperationException("Managed Stage is unexpectedly missing.  Unable to set stage position.");

                _stage.DisplayProtocol.Stages.Move(currentIndex, index);
            }
        }


        /// <summary>
        /// overrides the SynchronizerBase Dispose function with a shutdown capability.
        /// </summary>
        protected override sealed void Dispose(bool disposing)
        {
            // The order is shutdown first, then base cleanup, then the native event listener, each
            // in its own finally so a throw in one step does not skip the rest. The finalizer path
            // only runs base cleanup.
            if (disposing)
            {
                try
                {
                    InvokeShutdown();
                }
                finally
                {
                    try
                    {
                        base.Dispose(disposing);
                    }
                    finally
                    {
                        _eventListener.Dispose();
                    }
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }
    }
}
