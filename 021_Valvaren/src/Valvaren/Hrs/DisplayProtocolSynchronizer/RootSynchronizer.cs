/*
 * Keeps a managed Root object in step with an unmanaged presentation element, building child and
 * add-on synchronizers when the root is created and tearing them down on shutdown. A replaced
 * child or add-on is handled as a removal followed by an addition. Activating a study context
 * looks up a direct child synchronizer by id and makes its managed context the root's active one.
 * Dispose runs shutdown through ApplicationThread, then base disposal, then listener disposal,
 * each step guarded by finally. The _disposed flag turns later shutdown and context requests into
 * no-ops.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using HRS;
using Valvaren.Hrs.CliUtils;
using log4net;
using System.Windows.Threading;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// Represents the root <see cref="SynchronizerBase"/> entity.
    /// </summary>
    internal sealed partial class RootSynchronizer : SynchronizerBase
    {
        #region fields

        /// <summary>
        /// Set by CreateRoot from Root.GetRoot() and nulled on shutdown after its active study
        /// context is cleared.
        /// </summary>
        private Root _root;
        private readonly PresentationElementListener2 _eventListener;
        #endregion

        #region private methods

        private void InvokeShutdown()
        {
            // The handler ignores its args, so null is passed; invocation is requested as
            // Synchronous at Normal priority.
            ApplicationThread.FunctionInvoke handler = new ApplicationThread.FunctionInvoke(ShutdownSynchronizerHandler);
            ApplicationThread.Execute(
                ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, handler, null);
        }
        #endregion
        #region SynchronizerBase members

        [return: MarshalAs(UnmanagedType.U1)]
        internal override sealed bool TryGetChildSynchronizer(
            Guid guid, [MarshalAs(UnmanagedType.U1)]bool iterative, out SynchronizerBase synchronizer)
        {
            // Only the non-iterative lookup is delegated to the base class; an iterative request
            // always throws.
            if (!iterative) return base.TryGetChildSynchronizer(guid, false, out synchronizer);
            throw new NotSupportedException(
                "TryGetChildSynchronizer is not supported for RootSyncrhonizer.");
        }

        #endregion
        #region SynchronizerBase overridables - partial

        protected override sealed void ShutdownSynchronizerHandler(object[] args)
        {
            if (_disposed) return;
            // The flag is set before teardown, so a re-entrant or repeated call returns early.
            _disposed = true;
            ShutdownChildrenSynchronizers();
            ShutdownAddonSynchronizers();
            _root.ActiveStudyContext = null;
            _root = null;
        }

        protected override sealed unsafe void ChildRemoved(IRenterixPEPresentationElement* element)
        {
            RemoveChildSynchronizerWithCollect(element);
        }

        protected override sealed unsafe void ChildAdded(IRenterixPEPresentationElement* element)
        {
            CreateChildSynchronizer(element);
        }

        protected override sealed unsafe void ChildReplaced(
            IRenterixPEPresentationElement* oldElement, IRenterixPEPresentationElement* newElement)
        {
            // The old element is removed before the new one is added.
            ChildRemoved(oldElement); ChildAdded(newElement);
        }

        protected override sealed unsafe void AddonReplaced(IRenterixPEAddonEventInfo* element)
        {
            AddonUnbound(element);
            AddonBound(element);
        }
        #endregion

        #region SynchronizerBase overridables - full
        private void AdviseToUnmanaged(object param)
        {
            // Registers this synchronizer and its unmanaged node with the listener.
            _eventListener.StartListening(this, _unmanagedNode);
        }

        private void CreateRoot(object[] args)
        {
            _root = Root.GetRoot();
            CreateChildrenSynchronizers();
            CreateDefaultAddonSynchronizers();
        }

        private void SetActiveStudyContext(object[] args)
        {
            StudyContext currentContext;
            Guid studyContextId;

            SynchronizerBase childSynchronizer = null;
            StudyContext studyContext;
            // args[0] must be a bool and args[1] a Guid; both casts run before the disposed check,
            // so a wrong args layout throws even after shutdown.
            bool activate = (bool)args[0];
            studyContextId = (Guid)args[1];
            if (_disposed == true) return;
            if (activate)
            {
                childSynchronizer = null;
                // An id with no matching direct child leaves the active context unchanged.
                if (!TryGetChildSynchronizer(studyContextId, false, out childSynchronizer))
                    return;
                // Assumes the child is a StudyContextSynchronizer; any other type throws
                // InvalidCastException.
                studyContext = ((StudyContextSynchronizer)childSynchronizer).ManagedStudyContext;
                _root.ActiveStudyContext = studyContext;
            }
            else
            {
                currentContext = _root.ActiveStudyContext;

                // Example: with context A active, deactivating B leaves A active; deactivating A
                // sets it to null.
                if (currentContext != null && currentContext.Id == studyContextId)
                    _root.ActiveStudyContext = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override sealed void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // The finalizer path skips shutdown and listener disposal.
            if (!disposing) { base.Dispose(false); return; }
            try
            {
                InvokeShutdown();
            }
            finally
            {
                // The inner finally still disposes the listener if base.Dispose(true) throws.
                try
                {
                    base.Dispose(true);
                }
                finally
                {
                    ((IDisposable)_eventListener).Dispose();
                }
            }
        }
        #endregion
    }
}
