/*
 * Receives selection events from a native selection control and replays them on the application
 * thread. Each ISelectionEvents callback forwards to a protected method of the same name. That
 * method lets the event through only when its version is newer than any seen so far, packs the
 * arguments into an object array and queues AddSelection or RemoveSelection asynchronously.
 * Initialize starts the listener on _selectionControl. Dispose queues the handler that unhooks
 * CollectionChanged from the selected items, then disposes the base, the control pointer and the
 * listener in that order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal sealed partial class SelectionSynchronizer : AddonSynchronizerBase, ISelectionEvents
    {
        /// <summary>
        /// Started in Initialize and disposed last, after the control pointer.
        /// </summary>
        private readonly SelectionEventListener _eventListener;
        private Selection _selection;
        private readonly SelectionControlPtr _selectionControl;
        /// <summary>
        /// Highest version accepted so far. It starts at 0, so the first event needs a version of
        /// at least 1 to pass CheckVersion.
        /// </summary>
        private uint _version;
        private Stage _stage;

        /// <summary>
        /// Asynchronous mode means Dispose continues without waiting, so the handler can run after
        /// the control pointer and the listener are disposed.
        /// </summary>
        private void ShutdownAdddonSynchronizerEvent()
        {
            ApplicationThread.FunctionInvoke iFuncShutdown =
                new ApplicationThread.FunctionInvoke(ShutdownAdddonSynchronizerHandler);

            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous,
                    System.Windows.Threading.DispatcherPriority.Normal,
                    iFuncShutdown,
                    null);
        }

        /// <summary>
        /// _disposed makes the detach run only once. A new delegate over the same instance method
        /// compares equal to the one subscribed, so -= removes it; args is unused.
        /// </summary>
        protected sealed override void ShutdownAdddonSynchronizerHandler(object[] args)
        {
            if (!_disposed)
            {
                _disposed = true;
                ((INotifyCollectionChanged)_selection.SelectedItems).CollectionChanged -=
                    new NotifyCollectionChangedEventHandler(CollectionChanged);
            }
        }

        /// <summary>
        /// An active-viewport change is forwarded as an addition with clear false, the same call
        /// SelectionAdded makes.
        /// </summary>
        protected void ActiveChanged(SequenceViewport newActiveSequenceViewport,
                                     Collection<SequenceViewport> sequenceViewports,
                                     uint version)
        {
            if (CheckVersion(version))
            {
                SelectionAddedHandler(newActiveSequenceViewport, sequenceViewports, false);
            }
        }

        /// <summary>
        /// The explicit implementations keep the callbacks off the class's own surface; each
        /// forwards its arguments unchanged to the protected method.
        /// </summary>
        void ISelectionEvents.ActiveChanged(SequenceViewport newActiveSequenceViewport,
                                            Collection<SequenceViewport> sequenceViewports,
                                            uint version)
        {
            this.ActiveChanged(newActiveSequenceViewport, sequenceViewports, version);
        }

        protected void SelectionAdded(SequenceViewport newActiveSequenceViewport,
                                      Collection<SequenceViewport> sequenceViewports,
                                      uint version)
        {
            if (CheckVersion(version))
            {
                SelectionAddedHandler(newActiveSequenceViewport, sequenceViewports, false);
            }
        }

        void ISelectionEvents.SelectionAdded(SequenceViewport newActiveSequenceViewport,
                                             Collection<SequenceViewport> sequenceViewports,
                                             uint version)
        {
            this.SelectionAdded(newActiveSequenceViewport, sequenceViewports, version);
        }

        /// <summary>
        /// Removals carry no clear flag, and ActiveRemoved takes the identical path.
        /// </summary>
        protected void SelectionRemoved(SequenceViewport newActiveSequenceViewport,
                                        Collection<SequenceViewport> sequenceViewports,
                                        uint version)
        {
            if (CheckVersion(version))
            {
                SelectionRemovedHandler(newActiveSequenceViewport, sequenceViewports);
            }
        }

        void ISelectionEvents.SelectionRemoved(SequenceViewport newActiveSequenceViewport,
                                               Collection<SequenceViewport> sequenceViewports,
                                               uint version)
        {
            this.SelectionRemoved(newActiveSequenceViewport, sequenceViewports, version);
        }

        protected void ActiveRemoved(SequenceViewport newActiveSequenceViewport,
                                     Collection<SequenceViewport> sequenceViewports,
                                     uint version)
        {
            if (CheckVersion(version))
            {
                SelectionRemovedHandler(newActiveSequenceViewport, sequenceViewports);
            }
        }

        void ISelectionEvents.ActiveRemoved(SequenceViewport newActiveSequenceViewport,
                                            Collection<SequenceViewport> sequenceViewports,
                                            uint version)
        {
            this.ActiveRemoved(newActiveSequenceViewport, sequenceViewports, version);
        }

        /// <summary>
        /// A clear goes down the addition path with a null viewport, a null collection and clear
        /// true.
        /// </summary>
        protected void SelectionCleared(uint version)
        {
            if (CheckVersion(version))
            {
                SelectionAddedHandler(null, null, true);
            }
        }

        void ISelectionEvents.SelectionCleared(uint version)
        {
            this.SelectionCleared(version);
        }

        /// <summary>
        /// Takes the same path as an addition but with clear true, unlike SelectionAdded and
        /// ActiveChanged.
        /// </summary>
        protected void SelectionChanged(SequenceViewport newActiveSequenceViewport,
                                        Collection<SequenceViewport> sequenceViewports,
                                        uint version)
        {
            if (CheckVersion(version))
            {
                SelectionAddedHandler(newActiveSequenceViewport, sequenceViewports, true);
            }
        }

        void ISelectionEvents.SelectionChanged(SequenceViewport newActiveSequenceViewport,
                                               Collection<SequenceViewport> sequenceViewports,
                                               uint version)
        {
            this.SelectionChanged(newActiveSequenceViewport, sequenceViewports, version);
        }

        /// <summary>
        /// state is ignored and only matches a callback shape; the synchronizer itself is the event
        /// target.
        /// </summary>
        private void Initialize(object state)
        {
            _eventListener.StartListening(this, _selectionControl);
        }

        /// <summary>
        /// Accepts only strictly rising versions and stores each one it accepts. With _version at
        /// 5, version 6 returns true and stores 6, while a repeated 6 or a late 4 returns false and
        /// its event is dropped. The test and the update share one lock, so two threads bringing
        /// the same version cannot both pass.
        /// </summary>
        private bool CheckVersion(uint version)
        {
            lock (_syncLock)
            {
                if (_version < version)
                {
                    _version = version;
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The slots go to AddSelection in this order: viewport, collection, then clear boxed as a
        /// bool. Asynchronous queuing returns control to the calling thread before the selection is
        /// applied.
        /// </summary>
        private void SelectionAddedHandler(SequenceViewport newActiveSequenceViewport,
                                           Collection<SequenceViewport> sequenceViewports,
                                           bool clear)
        {
            object[] iArr = new object[3];
            iArr[0] = newActiveSequenceViewport;
            iArr[1] = sequenceViewports;
            iArr[2] = clear;

            ApplicationThread.FunctionInvoke iSelectionAdded = new ApplicationThread.FunctionInvoke(AddSelection);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous,
                    System.Windows.Threading.DispatcherPriority.Normal,
                    iSelectionAdded,
                    iArr);
        }

        /// <summary>
        /// Uses the same queuing as additions, with two slots for RemoveSelection.
        /// </summary>
        private void SelectionRemovedHandler(SequenceViewport newActiveSequenceViewport,
                                             Collection<SequenceViewport> sequenceViewports)
        {
            object[] iArr = new object[2];
            iArr[0] = newActiveSequenceViewport;
            iArr[1] = sequenceViewports;

            ApplicationThread.FunctionInvoke iSelectionRemoved = new ApplicationThread.FunctionInvoke(RemoveSelection);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous,
                    System.Windows.Threading.DispatcherPriority.Normal,
                    iSelectionRemoved,
                    iArr);
        }

        /// <summary>
        /// Each later step sits in the finally of the one before, so a throw in shutdown or in base
        /// disposal still disposes the control pointer and then the listener. The finalizer path
        /// reaches only base.Dispose(false) and leaves these managed members alone.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ShutdownAdddonSynchronizerEvent();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            _selectionControl.Dispose();
                        }
                        finally
                        {
                            _eventListener.Dispose();
                        }
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Bundles a selection control and a sequence viewport with a selection flag, and releases
        /// both interfaces at most once.
        /// </summary>
        private class SelectSequenceParam : IDisposable
        {
            private bool _disposed;
            private bool _setSelected;
            private readonly SelectionControlPtr _selectionControl;
            private readonly SequenceViewport _sequenceViewport;

            /// <summary>
            /// Each wrapper is released only when its bool conversion reports an object. _disposed
            /// is set after both, so a second call does nothing.
            /// </summary>
            private void ReleaseInterfaces()
            {
                if (!_disposed)
                {
                    if (_sequenceViewport)
                    {
                        _sequenceViewport.Release();
                    }

                    if (_selectionControl)
                    {
                        _selectionControl.Release();
                    }

                    _disposed = true;
                }
            }

            /// <summary>
            /// Writes the raw interface through the out pointer even when it is null, and returns
            /// whether it is non-null.
            /// </summary>
            public unsafe bool TryGetSequenceViewport(HRS.IRenterixPEPresentationElement** sequenceViewport)
            {
                HRS.IRenterixPEPresentationElement* element = _sequenceViewport.GetInterface();
                *sequenceViewport = element;
                return element != null;
            }

            /// <summary>
            /// Follows the same pattern for the selection control.
            /// </summary>
            public unsafe bool TryGetSelectionControl(DPControl.IMcKEXSelectionControl** selectionControl)
            {
                DPControl.IMcKEXSelectionControl* control = _selectionControl.GetInterface();
                *selectionControl = control;
                return control != null;
            }

            public bool SetSelected
            {
                get { return _setSelected; }
            }

            /// <summary>
            /// Explicit disposal releases the interfaces and then disposes both wrappers. Each step
            /// sits in a finally so the next still runs after an exception. The finalizer path only
            /// releases the interfaces.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    try
                    {
                        ReleaseInterfaces();
                    }
                    finally
                    {
                        try
                        {
                            _sequenceViewport.Dispose();
                        }
                        finally
                        {
                            _selectionControl.Dispose();
                        }
                    }
                }
                else
                {
                    ReleaseInterfaces();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            ~SelectSequenceParam()
            {
                Dispose(false);
            }
        }
    }
}
