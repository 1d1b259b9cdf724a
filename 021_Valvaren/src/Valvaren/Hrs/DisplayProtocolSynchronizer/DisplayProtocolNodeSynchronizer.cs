/*
 * Keeps a managed DisplayProtocol in step with its native node. Handlers that take object[]
 * argument arrays apply stage activation, reference-study changes and repository unbinding to the
 * protocol's active stage and study context. PerformScrollToPoint queues scroll requests to the
 * application thread asynchronously. PropertyChanged handlers on the protocol's linked scroll,
 * cross-reference and link properties go the other way: they pack geometry into helper objects for
 * background worker queues, or mark the protocol dirty on an MTA thread. Dispose starts shutdown
 * first and then disposes the native pointers and listeners, using nested try/finally so that each
 * release is attempted.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;
using HRS;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.PresentationModel;
using msclr.com;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal sealed partial class DisplayProtocolNodeSynchronizer : SynchronizerBase, ILinkerExplicitEvents, IRepositoryEvents
    {
        /// <summary>
        /// The managed protocol is cleared at the end of shutdown, after the unhook step that still
        /// reads it. Handlers that take args check it or _disposed before touching it.
        /// </summary>
        private DisplayProtocol _displayProtocol;
        private readonly PresentationEventListener _eventListener;
        private readonly LinkerExplicitEventListener _linkerSink;
        private readonly RepositoryEventListener _dpRepositorySink;
        /// <summary>
        /// op_Implicit() returning null means no repository is attached. Shutdown and
        /// DPRepositoryUnbound use that test to decide whether to stop, release and detach.
        /// </summary>
        private readonly SequenceViewport _dpRepository;
        private readonly ComPointer _linker;
        private readonly ScrollToPointTarget _currentTarget;
        /// <summary>
        /// The delegates are kept so shutdown can unsubscribe the same instances. A null value
        /// means the handler is not subscribed.
        /// </summary>
        private PropertyChangedEventHandler _scrollToPointSink;
        private BackgroundWorkerQueue _worker;
        private PropertyChangedEventHandler _scrollPropertyChangedEventHandler;
        private PropertyChangedEventHandler _xrefPropertyChangedEventHandler;
        private PropertyChangedEventHandler _linkPropertyChangedEventHandler;
        /// <summary>
        /// Last scroll target compared by IsSameScrollTarget. The reference is readonly, but its
        /// public fields are changed in place.
        /// </summary>
        private readonly PatientSpacePlaneInf _currentScrollTarget;
        /// <summary>
        /// The scroll and cross-reference handlers queue work on these. Shutdown sets them to null.
        /// </summary>
        private BackgroundWorkerQueue _workerScroll;
        private BackgroundWorkerQueue _workerXRef;

        ///////////////////////////////////////////////////////////////////////////
        // PatientSpacePlane Helper object
        //
        // This is needed because the lambda pointer is just that and cannot be
        // hashed, returned or even assigned to.
        private class PatientSpacePlaneInf
        {
            ///////////////////////////////////////////////////////
            // Constructor
            public PatientSpacePlaneInf(string forId, AnnotationPlane targetPlane, string targetDecription)
            {
                // Stores the id and description as given.
                _forID = forId;
                _targetDescription = targetDecription;
                // Builds a new AnnotationPlane from the source's axes, origin and image size, so
                // this object holds its own instance rather than the caller's.
                _targetPlane = new AnnotationPlane(targetPlane.XAxis,
                                                   targetPlane.YAxis,
                                                   targetPlane.Origin,
                                                   targetPlane.ImageSize);
            }

            ///////////////////////////////////////////////////////
            // Default Constructor
            public PatientSpacePlaneInf()
            {
                // _targetPlane stays null here until SetTarget supplies one.
                _forID = string.Empty;
                _targetDescription = string.Empty;
            }

            ///////////////////////////////////////////////////////
            // Equals
            public override bool Equals(object otherTarget)
            {
                // Any non-PatientSpacePlaneInf argument, including null, fails the cast and yields
                // false.
                PatientSpacePlaneInf otherInf = otherTarget as PatientSpacePlaneInf;
                // Equality depends only on the frame-of-reference id. Two objects with the same
                // _forID but different planes or descriptions are equal.
                if (otherInf != null && _forID == otherInf._forID)
                {
                    return true;
                }
                return false;
            }

            ///////////////////////////////////////////////////////
            // GetHashCode
            public override int GetHashCode()
            {
                return this._targetDescription.GetHashCode() * 29 + this._forID.GetHashCode() * 17 + this._targetPlane.GetHashCode() * 23 + 13;
            }

            ///////////////////////////////////////////////////////
            // SetTarget
            public void SetTarget(string forId, AnnotationPlane targetPlane, string targetDecription)
            {
                // Unlike the constructor, stores the given plane reference directly instead of
                // building a new AnnotationPlane.
                _forID = forId;
                _targetPlane = targetPlane;
                _targetDescription = targetDecription;
            }

            // The FOR id of the target plane
            public string _forID;
            // A string describing the target
            public string _targetDescription;
            // The target plane
            public AnnotationPlane _targetPlane;
        }

        ///////////////////////////////////////////////////////////////////////////
        // XRefLinesInf Helper object
        //
        // This is needed because the lambda pointer is just that and cannot be
        // hashed, returned or even assigned to.
        private class XRefLinesInf
        {
            ///////////////////////////////////////////////////////
            // Constructor
            public XRefLinesInf(string forId, AnnotationPlane targetLine, AnnotationPlane firstLine, AnnotationPlane lastLine, string targetDecription)
            {
                // Like PatientSpacePlaneInf, but it carries the target line plus the two reference
                // lines that bound it.
                _forID = forId;
                _targetDescription = targetDecription;
                // Each of the three planes is rebuilt from its parts, so the queued object does
                // not share AnnotationPlane instances with the protocol's collection.
                _targetLine = new AnnotationPlane(targetLine.XAxis,
                                                  targetLine.YAxis,
                                                  targetLine.Origin,
                                                  targetLine.ImageSize);
                _firstLine = new AnnotationPlane(firstLine.XAxis,
                                                 firstLine.YAxis,
                                                 firstLine.Origin,
                                                 firstLine.ImageSize);
                _lastLine = new AnnotationPlane(lastLine.XAxis,
                                                lastLine.YAxis,
                                                lastLine.Origin,
                                                lastLine.ImageSize);
            }

            ///////////////////////////////////////////////////////
            // Default Constructor
            public XRefLinesInf()
            {
                // The three plane fields stay null after this constructor.
                _forID = string.Empty;
                _targetDescription = string.Empty;
            }
            // The FOR id of the target plane
            public string _forID;
            // A string describing the target
            public string _targetDescription;
            // The target plane
            public AnnotationPlane _targetLine;
            // The reference line 1
            public AnnotationPlane _firstLine;
            // The reference line 2
            public AnnotationPlane _lastLine;
        }

        private class NoOpDisposable : IDisposable
        {
            protected virtual void Dispose(bool disposing)
            {
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        private class NoOpFinalizableDisposable : IDisposable
        {
            protected virtual void Dispose(bool disposing)
            {
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        private void ShutdownSynchronizer()
        {
            // Synchronizers execute shutdown on the UI thread.
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal, new ApplicationThread.FunctionInvoke(ShutdownSynchronizerHandler), null);
        }

        /// <summary>
        /// Order matters. Children and addons shut down first. Then the PropertyChanged handlers
        /// are removed while _displayProtocol is still set. Then the repository link is released,
        /// the workers are dropped, the node is unhooked, and only at the end is the protocol
        /// reference cleared.
        /// </summary>
        protected sealed override unsafe void ShutdownSynchronizerHandler(object[] args)
        {
            // Setting _disposed first makes the shutdown run once. A repeated dispatch finds it
            // true and does nothing.
            if (!_disposed)
            {
                _disposed = true;

                // Shutdown children
                ShutdownChildrenSynchronizers();

                // Shutdown Addons
                ShutdownAddonSynchronizers();

                if (_scrollToPointSink != null)
                {
                    // Unsubscribes with the stored delegate. Clearing the field afterwards records
                    // that nothing is attached to this property any more.
                    this._displayProtocol.ScrollToPointLocation.PropertyChanged -= _scrollToPointSink;
                    _scrollToPointSink = null;
                }
                if (_scrollPropertyChangedEventHandler != null)
                {
                    this._displayProtocol.LinkedScrollLocation.PropertyChanged -= _scrollPropertyChangedEventHandler;
                    _scrollPropertyChangedEventHandler = null;
                }
                if (_xrefPropertyChangedEventHandler != null)
                {
                    this._displayProtocol.CrossReferencePlanes.PropertyChanged -= _xrefPropertyChangedEventHandler;
                    _xrefPropertyChangedEventHandler = null;
                }
                if (_linkPropertyChangedEventHandler != null)
                {
                    this._displayProtocol.LinkedViews.PropertyChanged -= _linkPropertyChangedEventHandler;
                    _linkPropertyChangedEventHandler = null;
                }

                // The sink stops listening before the pointer is released and detached. After
                // Attach(null), op_Implicit() is null, so DPRepositoryUnbound skips its own
                // release.
                if (_dpRepository.op_Implicit() != null)
                {
                    _dpRepositorySink.StopListening();
                    _dpRepository.Release();
                    _dpRepository.Attach(null);
                }

                // Invalidate background tasks
                _worker = null;
                // The unhook call that follows still reads _displayProtocol, so the field is
                // cleared only after it.
                _workerScroll = null;
                _workerXRef = null;

                // Break ties with managed node
                UnhookNodeFromManagedTreeHandler(null);
                // *SPECIAL CASE* : note that no ConcreteLinker is intentionaly released because
                // the Engine reuses these objects by deleting the data it contains but not the
                // object itself.  This relationship is maintained in the unmanaged siblings.
                _displayProtocol = null;
            }
        }

        protected sealed override void UnhookNodeFromManagedTreeHandler(object[] args)
        {
            // Reads the field once into a local and works only on that copy.
            DisplayProtocol dp = this._displayProtocol;
            if (dp != null)
            {
                StudyContext sc = (StudyContext)dp.StudyContext;
                if (sc != null)
                {
                    // Clears the study list, then drops the context's back-reference to the
                    // protocol, so the context no longer points at it.
                    sc.Studies.Clear();
                    // Get rid of all the Study references
                    sc.DisplayProtocol = null;
                }

                // The active stage is cleared even when there is no study context.
                dp.ActiveStage = null;
            }
        }

        protected sealed override unsafe void ChildReplaced(IRenterixPEPresentationElement* oldElement, IRenterixPEPresentationElement* newElement)
        {
            // Treated as a removal followed by an addition, in that order, so the old element is
            // released before the new one is attached.
            this.ChildRemoved(oldElement);
            this.ChildAdded(newElement);
        }

        protected sealed override unsafe void AddonReplaced(IRenterixPEAddonEventInfo* element)
        {
            // The same event info is first unbound and then bound again.
            this.AddonUnbound(element);
            this.AddonBound(element);
        }

        protected void PerformScrollToPoint(string id, ValueType target)
        {
            // ManagedScrollToPoint receives these as args[0] (the id) and args[1] (the target).
            object[] parms = new object[]
                                {
                                    id,
                                    target
                                };

            // Always asynchronous. The caller returns before the scroll is applied on the
            // application thread.
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal, new ApplicationThread.FunctionInvoke(
                ManagedScrollToPoint),
                parms);
        }

        /// <summary>
        /// Explicit interface entry point for the linker. It forwards to the protected method so
        /// both paths share one dispatch.
        /// </summary>
        void ILinkerExplicitEvents.PerformScrollToPoint(string id, ValueType target)
        {
            this.PerformScrollToPoint(id, target);
        }

        private void SetActiveStage(object[] args)
        {
            // Expected layout: args[0] is the activation flag and args[1] is the stage Guid.
            bool isActive = (bool)args[0];
            Guid id = (Guid)args[1];

            SynchronizerBase synBase;

            if (!_disposed)
            {
                if (isActive)
                {
                    synBase = null;
                    // Activation applies only if a child synchronizer exists for the id. An
                    // unknown id leaves ActiveStage unchanged.
                    if (this.TryGetChildSynchronizer(id, false, out synBase))
                    {
                        // Skips the assignment when that stage is already active, so
                        // PropertyChanged is not raised for a value that did not change.
                        if (this._displayProtocol.ActiveStage == null ||
                           (this._displayProtocol.ActiveStage != null && this._displayProtocol.ActiveStage.Id != id))
                        {
                            // The child found for the id is assumed to be a StageSynchronizer. Any
                            // other type makes the cast throw.
                            Stage stage = ((StageSynchronizer)synBase).ManagedStage;
                            this._displayProtocol.ActiveStage = stage;
                        }
                    }
                }
                else
                {
                    Stage stage = this._displayProtocol.ActiveStage;
                    // Deactivation clears only a matching stage. For example, with stage A active,
                    // a deactivate for stage B changes nothing.
                    if (stage != null && stage.Id == id)
                    {
                        this._displayProtocol.ActiveStage = null;
                    }
                }
            }
        }

        private void ReferenceStudyAdded(object[] args)
        {
            DisplayProtocol dp = this._displayProtocol;
            if (!_disposed && dp != null)
            {
                IStudy study = (IStudy)args[0];
                // The Contains check keeps the list free of duplicates. A study that is already
                // present is not added twice.
                if (study != null && dp.StudyContext != null && !this._displayProtocol.StudyContext.Studies.Contains(study))
                {
                    this._displayProtocol.StudyContext.Studies.Add(study);
                }
            }
        }

        private void ReferenceStudyRemoved(object[] args)
        {
            DisplayProtocol dp = this._displayProtocol;
            if (!_disposed && dp != null)
            {
                IStudy study = (IStudy)args[0];
                // A study that is not in the list is ignored rather than treated as an error.
                if (study != null && dp.StudyContext != null && this._displayProtocol.StudyContext.Studies.Contains(study))
                {
                    this._displayProtocol.StudyContext.Studies.Remove(study);
                }
            }
        }

        private void ReferenceStudyReplaced(object[] args)
        {
            DisplayProtocol dp = this._displayProtocol;
            if (!_disposed && dp != null)
            {
                IStudy oldStudy = (IStudy)args[0];
                IStudy newStudy = (IStudy)args[1];
                // Both studies must be non-null. If either is null, the list is left untouched.
                if (oldStudy != null && newStudy != null && dp.StudyContext != null)
                {
                    // Removes the old study, then adds the new one only if it is absent. If old
                    // and new are the same study, it is removed and then re-added, leaving the
                    // list as it was.
                    if (this._displayProtocol.StudyContext.Studies.Contains(oldStudy))
                    {
                        this._displayProtocol.StudyContext.Studies.Remove(oldStudy);
                    }
                    if (!this._displayProtocol.StudyContext.Studies.Contains(newStudy))
                    {
                        this._displayProtocol.StudyContext.Studies.Add(newStudy);
                    }
                }
            }
        }

        private unsafe void DPRepositoryUnbound(object[] args)
        {
            // Does nothing when no repository is attached, after shutdown, or when the protocol is
            // already gone.
            if (this._dpRepository.op_Implicit() != null && !_disposed && this._displayProtocol != null)
            {
                // Uses the same stop, release and detach sequence as shutdown, so the pointer ends
                // up null.
                _dpRepositorySink.StopListening();
                _dpRepository.Release();
                _dpRepository.Attach(null);
                if (this._displayProtocol.StudyContext != null)
                {
                    // Once the repository is unbound, the study list is emptied as well.
                    this._displayProtocol.StudyContext.Studies.Clear();
                }
            }
        }

        ///////////////////////////////////////////////////////
        // ScrollPropertyEventHandler
        private void ScrollPropertyEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Runs on any property change of the linked scroll location. Nothing is queued while
            // its value is null.
            if (!(this._displayProtocol.LinkedScrollLocation.Value == null))
            {
                // Assumes the location's FrameOfReference is a FrameOfReference; otherwise the
                // cast throws.
                string strFOR = ((FrameOfReference)this._displayProtocol.LinkedScrollLocation.Value.FrameOfReference).ID;
                PatientSpacePlaneInf planeInf;

                PatientSpacePlane psp = this._displayProtocol.LinkedScrollLocation.Value;
                AnnotationPlane targetPlane;
                // Work is queued only when the id or the plane differs from the stored target.
                if (!IsSameScrollTarget(strFOR, psp))
                {
                    targetPlane = this._displayProtocol.LinkedScrollLocation.Value.ViewPlane;
                    // The helper takes its own plane instance and the identifier string, then goes
                    // to PerformBackgroud2DScroll on _workerScroll.
                    planeInf = new PatientSpacePlaneInf(strFOR, targetPlane, this._displayProtocol.LinkedScrollLocation.Value.Identifier);
                    _workerScroll.AddBackgroudTask(new WaitCallback(PerformBackgroud2DScroll), planeInf);
                }
            }
        }

        ///////////////////////////////////////////////////////
        // XRefPropertyEventHandler
        private void XRefPropertyEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Index 1 is the target plane. The handler needs the collection and that entry to be
            // non-null.
            if (!(this._displayProtocol.CrossReferencePlanes.Value == null) &&
                !(this._displayProtocol.CrossReferencePlanes.Value[1] == null))
            {
                string strFOR = ((FrameOfReference)this._displayProtocol.CrossReferencePlanes.Value[1].FrameOfReference).ID;
                XRefLinesInf xRefInf;
                // A target without an identifier produces no background task.
                if (this._displayProtocol.CrossReferencePlanes.Value[1].Identifier == null)
                    return;

                ImmutableCollection<PatientSpacePlane> t = this._displayProtocol.CrossReferencePlanes.Value;
                if (!IsSameXRefTarget(strFOR, t[1]))
                {
                    // Reads entries 0 and 2 as the first and last reference lines, so the
                    // collection is expected to hold at least three planes.
                    var thirdPlane = this._displayProtocol.CrossReferencePlanes.Value[2].ViewPlane;
                    var firstPlane = this._displayProtocol.CrossReferencePlanes.Value[0].ViewPlane;
                    var targetPlane = this._displayProtocol.CrossReferencePlanes.Value[1].ViewPlane;
                    xRefInf = new XRefLinesInf(strFOR, targetPlane, firstPlane, thirdPlane,
                        this._displayProtocol.CrossReferencePlanes.Value[1].Identifier);
                    // Queues the packed lines for PerformBackgroud2DXXefLines on the
                    // cross-reference worker.
                    _workerXRef.AddBackgroudTask(new WaitCallback(PerformBackgroud2DXXefLines), xRefInf);
                }
            }
        }

        private void LinkPropertyEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of "Value" marks the protocol dirty. Other property names are ignored.
            if (e.PropertyName == "Value")
            {
                // SetDPDirty runs through MtaThread, not on the current thread, and gets a null
                // state.
                MtaThread.Execute(false, new WaitCallback(SetDPDirty), null);
            }
        }

        /// <summary>
        /// A match needs both the same frame-of-reference id and a view plane equal to the stored
        /// one within a tolerance of 0.0001.
        /// </summary>
        private bool IsSameScrollTarget(string strFOR, PatientSpacePlane targetPlane)
        {
            bool result = false;

            if (strFOR == _currentScrollTarget._forID &&
                _currentScrollTarget._targetPlane.Equals(targetPlane.ViewPlane, 0.0001))
                result = true;

            // The stored id is cleared after every comparison, once the result has been computed.
            // A later call matches only if _forID has been set again in between.
            _currentScrollTarget._forID = string.Empty;

            return result;
        }

        /// <summary>
        /// Nested finally blocks make sure each later disposal is attempted even when an earlier
        /// one throws.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Shutdown is requested first, while the pointers and listeners it uses are
                    // still alive.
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
                        try
                        {
                            // Disposal order after base: linker pointer, repository pointer,
                            // repository sink, linker sink, then the presentation event listener.
                            _linker.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                _dpRepository.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    _dpRepositorySink.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        _linkerSink.Dispose();
                                    }
                                    finally
                                    {
                                        _eventListener.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // On the finalizer path only the base class is called. The managed wrapper fields
                // are not touched.
                base.Dispose(false);
            }
        }
    }
}
