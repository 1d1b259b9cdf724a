/*
 * Builds the listeners and pointer holders, takes the node's "Linker" value into _linker and
 * creates three background queues, then queues creation of the managed display protocol on the
 * application thread and starts listening on the MTA thread. Native events (children, activation,
 * the repository add-on's studies, linker scroll requests) arrive through the listeners and are
 * handed to the application thread through ApplicationThread.Execute with managed arguments only.
 * In the other direction, the worker methods flatten planes into double arrays and call the
 * linker, each fetching its own linker pointer and returning early when none is held.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using HRS;
using msclr._detail;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.PresentationModel;
using msclr.com;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// DisplayProtocolNodeSynchronizer: a display protocol element mirrored into its
    /// study context, its repository add-on's studies into the context's studies, the linker's
    /// scroll requests into the display protocol, and the display protocol's linked scroll,
    /// cross-reference planes and linked views sent to the linker (its "Linker" value).
    /// </summary>
    internal sealed partial class DisplayProtocolNodeSynchronizer : IChildActivationEvents
    {
        /// <summary>
        /// Field objects are created first because Initialize and CreateDisplayProtocol, queued at
        /// the end, use them on other threads.
        /// </summary>
        internal unsafe DisplayProtocolNodeSynchronizer(SequenceViewport node, StudyContext studyContext) : base(node)
        {
            _eventListener = new PresentationEventListener();
            _linkerSink = new LinkerExplicitEventListener();
            _dpRepositorySink = new RepositoryEventListener();
            _dpRepository = new SequenceViewport();
            _currentTarget = new ScrollToPointTarget();
            _currentScrollTarget = new PatientSpacePlaneInf();
            _linker = new ComPointer();
            // A node without a "Linker" value leaves _linker empty, which later makes Initialize
            // skip the linker sink and makes the three linker calls return early.
            LINK.Linker linker = ElementValue<LINK.Linker>(node, "Linker");
            if (linker != null)
            {
                // The pointer taken from the managed linker object is released right after Attach;
                // from then on _linker is the holder this class uses.
                LINK.IMcKDPLinkerExplicit* pointer = SAL.ComObject.Pointer<LINK.IMcKDPLinkerExplicit>(linker);
                _linker.Attach(pointer);
                SAL.ComObject.Release(pointer);
            }
            // _worker is built with AllInOrder, while scroll and cross-reference traffic each get
            // a separate queue built with OnlyLast, so those kinds are queued apart from other
            // work.
            _worker = new BackgroundWorkerQueue(ExecutionMode.AllInOrder);
            _workerScroll = new BackgroundWorkerQueue(ExecutionMode.OnlyLast);
            _workerXRef = new BackgroundWorkerQueue(ExecutionMode.OnlyLast);
            // The display protocol is created on the application thread with _InvocationMode;
            // listening starts only after this call has been made, on the MTA thread.
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(CreateDisplayProtocol), new object[] { ElementId(node), studyContext });
            MtaThread.Execute(false, Initialize, null);
        }

        private void Initialize(object state)
        {
            _eventListener.StartListening(this, _unmanagedNode);
            // op_LogicalNot is true for an empty holder, so the linker sink is started only when a
            // linker was attached in the constructor.
            if (!_linker.op_LogicalNot())
            {
                _linkerSink.StartListening(this, _linker);
            }
        }

        /// <summary>The display protocol of the id, set on the study context; its linked states are watched.</summary>
        private void CreateDisplayProtocol(object[] args)
        {
            var id = (Guid)args[0];
            var studyContext = (StudyContext)args[1];
            // Reuses the context's display protocol when its id matches: for a context already
            // holding a protocol of the same Guid, that object and its state stay; a null protocol
            // or another id gets a new DisplayProtocol(id) that replaces it.
            _displayProtocol = studyContext.DisplayProtocol != null && studyContext.DisplayProtocol.Id == id ? studyContext.DisplayProtocol : new DisplayProtocol(id);
            studyContext.DisplayProtocol = _displayProtocol;
            // Each handler delegate is kept in a field, so the exact instance that was subscribed
            // is at hand for later use.
            _scrollPropertyChangedEventHandler = ScrollPropertyEventHandler;
            _displayProtocol.LinkedScrollLocation.PropertyChanged += _scrollPropertyChangedEventHandler;
            _xrefPropertyChangedEventHandler = XRefPropertyEventHandler;
            _displayProtocol.CrossReferencePlanes.PropertyChanged += _xrefPropertyChangedEventHandler;
            _linkPropertyChangedEventHandler = LinkPropertyEventHandler;
            _displayProtocol.LinkedViews.PropertyChanged += _linkPropertyChangedEventHandler;
            // Children and add-ons are made after _displayProtocol is set, since the stage factory
            // in CreateChildSynchronizer reads that field.
            CreateChildrenSynchronizers();
            CreateDefaultAddonSynchronizers();
        }

        /// <summary>A stage element: its synchronizer makes the display protocol's stage.</summary>
        protected override void CreateChildSynchronizer(object[] args)
        {
            var node = (SequenceViewport)args[0];
            // The lambda reads _displayProtocol when TryAddChildSynchronizer calls it, not when
            // the lambda is written.
            TryAddChildSynchronizer(node, () => new StageSynchronizer(node, _displayProtocol));
        }

        /// <summary>A stage element turned active or inactive: the display protocol's active stage follows (on the application thread).</summary>
        void IChildActivationEvents.ChildActivated(Guid id, bool active)
        {
            // Arguments go as { active, id }, the reverse of this method's parameters;
            // SetActiveStage receives them in that order.
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(SetActiveStage), new object[] { active, id });
        }

        protected override unsafe void ChildAdded(IRenterixPEPresentationElement* element)
        {
            CreateChildSynchronizer(element);
        }

        protected override unsafe void ChildRemoved(IRenterixPEPresentationElement* element)
        {
            RemoveChildSynchronizerWithCollect(element);
        }

        /// <summary>The repository add-on bound: its studies become the context's, and it is listened to.</summary>
        protected override unsafe void AddonBound(IRenterixPEAddonEventInfo* eventInfo)
        {
            string kind;
            eventInfo->Addon->GetKind(out kind);
            // Only Repository add-ons are taken, and only the first one: while _dpRepository holds
            // an add-on, later ones are ignored.
            if (kind != "Repository" || _dpRepository.op_Implicit() != null)
            {
                return;
            }
            // The sink starts before the existing children are read; then every child present at
            // bind time is replayed through the same path as a live ChildAdded event.
            _dpRepository.Attach(eventInfo->Addon);
            _dpRepositorySink.StartListening(this, _dpRepository);
            int count;
            eventInfo->Addon->GetChildCount(out count);
            for (int i = 0; i < count; i++)
            {
                IRenterixPEPresentationElement* study;
                // A failed GetChild (negative HRESULT) skips that index; each child that was
                // fetched is released after its study is queued.
                if (eventInfo->Addon->GetChild(i, &study) >= 0)
                {
                    Repository_ChildAdded(study);
                    SAL.ComObject.Release(study);
                }
            }
        }

        protected override unsafe void AddonUnbound(IRenterixPEAddonEventInfo* eventInfo)
        {
            string kind;
            eventInfo->Addon->GetKind(out kind);
            // Any add-on of kind Repository triggers DPRepositoryUnbound, with no arguments
            // passed.
            if (kind == "Repository")
            {
                ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal, new ApplicationThread.FunctionInvoke(DPRepositoryUnbound), null);
            }
        }

        /// <summary>The study a repository entry names (its "StudyId" value).</summary>
        private static unsafe IStudy StudyOf(IRenterixPEPresentationElement* entry)
        {
            object studyId;
            // A failed GetValue yields a null study, which is still passed on to the handlers; the
            // value is unboxed as long.
            return entry->GetValue("StudyId", out studyId) >= 0 ? Study.FromId((long)studyId) : null;
        }

        private unsafe void Repository_ChildAdded(IRenterixPEPresentationElement* study)
        {
            // StudyOf runs here, on the calling thread, so only the managed IStudy, not the native
            // pointer, is carried to the application thread.
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal, new ApplicationThread.FunctionInvoke(ReferenceStudyAdded), new object[] { StudyOf(study) });
        }

        unsafe void IRepositoryEvents.Repository_ChildAdded(IRenterixPEPresentationElement* study)
        {
            // Live repository events and the replay in AddonBound share this one path.
            Repository_ChildAdded(study);
        }

        unsafe void IRepositoryEvents.Repository_ChildRemoved(IRenterixPEPresentationElement* study)
        {
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal, new ApplicationThread.FunctionInvoke(ReferenceStudyRemoved), new object[] { StudyOf(study) });
        }

        unsafe void IRepositoryEvents.Repository_ChildReplaced(IRenterixPEPresentationElement* oldStudy, IRenterixPEPresentationElement* newStudy)
        {
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal, new ApplicationThread.FunctionInvoke(ReferenceStudyReplaced), new object[] { StudyOf(oldStudy), StudyOf(newStudy) });
        }

        /// <summary>
        /// The linker asks to scroll to a point (a Vector3 of the frame of reference of the id):
        /// the display protocol's scroll-to-point location becomes it.
        /// </summary>
        private void ManagedScrollToPoint(object[] args)
        {
            var id = (string)args[0];
            var target = (ValueType)args[1];
            // Requests are dropped after disposal, before CreateDisplayProtocol has set
            // _displayProtocol, or when the target is not a Vector3.
            if (_disposed || _displayProtocol == null || !(target is Vector3))
            {
                return;
            }
            // _currentTarget keeps the last requested frame-of-reference id and location.
            _currentTarget._forID = id;
            _currentTarget._patientSpaceLocation = target;
            _displayProtocol.ScrollToPointLocation.Value = new PatientSpaceLocation(DomainObjects.FrameOfReference.FromId(id), (Vector3)target);
        }

        /// <summary>The linker asks an MPR scroll to a plane of a frame of reference: the linked scroll location becomes it.</summary>
        void ILinkerExplicitEvents.PerformMPRScroll(string forId, string Label, ValueType targetPlane)
        {
            // Always uses the Asynchronous mode, whatever _InvocationMode is.
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(ManagedMprScroll), new object[] { forId, Label, targetPlane });
        }

        private void ManagedMprScroll(object[] args)
        {
            var forId = (string)args[0];
            var label = (string)args[1];
            // Same guards as ManagedScrollToPoint; the plane must be an AnnotationPlane.
            if (_disposed || _displayProtocol == null || !(args[2] is AnnotationPlane))
            {
                return;
            }
            var plane = (AnnotationPlane)args[2];
            // Remembered so the change this makes is not sent back to the linker.
            _currentScrollTarget.SetTarget(forId, plane, label);
            _displayProtocol.LinkedScrollLocation.Value = new PatientSpacePlane(DomainObjects.FrameOfReference.FromId(forId), plane, label);
        }

        private bool IsSameXRefTarget(string strFOR, PatientSpacePlane targetPlane)
        {
            return false;
        }

        private static double[] PlaneValues(AnnotationPlane plane)
        {
            // Eleven values in a fixed order: origin X, Y, Z at 0–2, X axis at 3–5, Y axis at 6–8,
            // then image width at 9 and height at 10; for example, an origin of (1, 2, 3) puts 1,
            // 2 and 3 first.
            return new[]
            {
                plane.Origin.X, plane.Origin.Y, plane.Origin.Z,
                plane.XAxis.X, plane.XAxis.Y, plane.XAxis.Z,
                plane.YAxis.X, plane.YAxis.Y, plane.YAxis.Z,
                plane.ImageSize.Width, plane.ImageSize.Height,
            };
        }

        /// <summary>Sends a linked 2D scroll to the linker (on the worker's thread).</summary>
        private unsafe void PerformBackgroud2DScroll(object state)
        {
            var planeInf = (PatientSpacePlaneInf)state;
            // Each call takes its own interface reference, and the using block disposes the handle
            // when the call ends.
            using (NativeLinkerPointer handle = new NativeLinkerPointer(_linker.GetInterface()))
            {
                // No linker held: nothing is sent.
                if (handle.op_MemberSelection() == null)
                {
                    return;
                }
                handle.op_MemberSelection()->Scroll2D(planeInf._forID, PlaneValues(planeInf._targetPlane), planeInf._targetDescription);
            }
        }

        /// <summary>Sends the cross-reference lines to the linker (on the worker's thread).</summary>
        private unsafe void PerformBackgroud2DXXefLines(object state)
        {
            var xRefInf = (XRefLinesInf)state;
            using (NativeLinkerPointer handle = new NativeLinkerPointer(_linker.GetInterface()))
            {
                if (handle.op_MemberSelection() == null)
                {
                    return;
                }
                // Planes go in the order target, first, last, each flattened by PlaneValues.
                handle.op_MemberSelection()->SetCrossReferenceLines(xRefInf._forID, PlaneValues(xRefInf._targetLine), PlaneValues(xRefInf._firstLine), PlaneValues(xRefInf._lastLine), xRefInf._targetDescription);
            }
        }

        /// <summary>The linked views changed: the linker marks the display protocol dirty.</summary>
        private unsafe void SetDPDirty(object state)
        {
            // The state argument is not read here.
            using (NativeLinkerPointer handle = new NativeLinkerPointer(_linker.GetInterface()))
            {
                if (handle.op_MemberSelection() == null)
                {
                    return;
                }
                handle.op_MemberSelection()->SetLinkedViewsDirty();
            }
        }
    }
}
