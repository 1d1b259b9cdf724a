using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using HRS;
using msclr._detail;
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// ViewContextSynchronizer: a view element mirrored into its display area's view
    /// contexts (an MPR view for an element of kind ViewContextMpr, plugged by its "ViewType" into
    /// the MprCompare group), with its place in the area
    /// ("Placement", "TabIndex"), the sequence it shows (its "StudyId" and "SequenceId" values), its
    /// link status ("Linked"), its sequence identifier add-on, and the linker ("Linker") told of MPR
    /// changes and of linking.
    /// </summary>
    internal sealed partial class ViewContextSynchronizer
    {
        internal ViewContextSynchronizer(SequenceViewport node, DisplayArea displayArea) : base(node)
        {
            _eventListener = new ElementEventListener();
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(CreateViewContext), new object[] { ElementId(node), displayArea });
            MtaThread.Execute(false, Initialize, null);
        }

        /// <summary>
        /// An element of kind ViewContextMpr: an MPR view, plugged into the socket of its "ViewType"
        /// in the MprCompare group of the active study context's display protocol, at once when there
        /// is one, else when the active study context or its display protocol changes.
        /// </summary>
        private bool CreateMprViewport(Guid id)
        {
            if (ElementKind() != "ViewContextMpr")
            {
                return false;
            }
            _viewContext = new ViewContextMpr(null, id);
            _viewType = ElementValue<ViewType>(_unmanagedNode, "ViewType");
            Root root = Root.GetRoot();
            StudyContext studyContext = root.ActiveStudyContext;
            if (studyContext != null && studyContext.DisplayProtocol != null)
            {
                InitMpr(studyContext.DisplayProtocol);
            }
            else
            {
                _studyContextChangedEventHandler = new PropertyChangedEventHandler(ActiveStudyContextChanged);
                root.PropertyChanged += _studyContextChangedEventHandler;
                if (studyContext != null)
                {
                    _activeStudyContext = studyContext;
                    _displayProtocolChangedEventHandler = new PropertyChangedEventHandler(DisplayProtocolChanged);
                    studyContext.PropertyChanged += _displayProtocolChangedEventHandler;
                }
            }
            return true;
        }

        private unsafe string ElementKind()
        {
            using (ElementPointerHandle handle = new ElementPointerHandle(_unmanagedNode.GetInterface()))
            {
                string kind;
                handle.op_MemberSelection()->GetKind(out kind);
                return kind;
            }
        }

        /// <summary>The view's place in its area, when the element has one: its "Placement" (fractions of the area) and "TabIndex".</summary>
        private void AddViewportPositionSynchronizer()
        {
            Rect? placement = ElementValue<Rect?>(_unmanagedNode, "Placement");
            if (placement != null)
            {
                _viewContext.PlacementDescription = new PlacementDescription(placement.Value, ElementValue<long>(_unmanagedNode, "TabIndex"));
            }
        }

        /// <summary>The sequence identifier add-on of the view (an add-on of that kind), synchronized into the view's sequence description.</summary>
        private unsafe void AddSequenceIdentifierSynchronizer()
        {
            var contextSequence = _viewContext as IContextSequence;
            var identifier = ElementValue<SE.SequenceIdentifier>(_unmanagedNode, "SequenceIdentifier");
            if (contextSequence == null || identifier == null)
            {
                return;
            }
            SE.IMcKDPSequenceIdentifier* pointer = SAL.ComObject.Pointer<SE.IMcKDPSequenceIdentifier>(identifier);
            var synchronizer = new SequenceIdentifierSynchronizer(new SequenceIdentifierPtr(pointer), contextSequence);
            SAL.ComObject.Release(pointer);
            AddAddonSynchronizer(_viewContext.Id, synchronizer);
        }

        /// <summary>The sequence the view shows: the study's sequence of the element's ids.</summary>
        private void AddSequenceSynchronizer()
        {
            var contextSequence = _viewContext as IContextSequence;
            long studyId = ElementValue<long>(_unmanagedNode, "StudyId");
            Guid sequenceId = ElementValue<Guid>(_unmanagedNode, "SequenceId");
            if (contextSequence == null || studyId <= 0)
            {
                return;
            }
            foreach (ISequence sequence in Study.FromId(studyId).Sequences)
            {
                if (sequence.Id == sequenceId)
                {
                    ((IReadWriteState<ISequence>)contextSequence.Sequence).Value = sequence;
                }
            }
        }

        private void SynchronizeLinkStatus()
        {
            SetViewContextSeqLinkStatus(ElementValue<bool>(_unmanagedNode, "Linked"));
        }

        private Lut GetLut()
        {
            return ElementValue<Lut>(_unmanagedNode, "Lut");
        }

        /// <summary>An MPR value changed: the linker marks the display protocol dirty.</summary>
        private unsafe void SetActiveDPDirty(object state)
        {
            var linker = ElementValue<LINK.Linker>(_unmanagedNode, "Linker");
            if (linker == null)
            {
                return;
            }
            LINK.IMcKDPLinkerExplicit* pointer = SAL.ComObject.Pointer<LINK.IMcKDPLinkerExplicit>(linker);
            try
            {
                pointer->SetLinkedViewsDirty();
            }
            finally
            {
                SAL.ComObject.Release(pointer);
            }
        }

        /// <summary>The view was linked: the linker binds it.</summary>
        private unsafe void BindLinker(object state)
        {
            var linker = ElementValue<LINK.Linker>(_unmanagedNode, "Linker");
            var viewContext = _viewContext;
            if (linker == null || viewContext == null)
            {
                return;
            }
            LINK.IMcKDPLinkerExplicit* pointer = SAL.ComObject.Pointer<LINK.IMcKDPLinkerExplicit>(linker);
            try
            {
                pointer->BindView(viewContext.Id);
            }
            finally
            {
                SAL.ComObject.Release(pointer);
            }
        }
    }

    internal sealed partial class DisplayAreaSynchronizer
    {
        partial void CreateViewContextSynchronizer(SequenceViewport node)
        {
            TryAddChildSynchronizer(node, () => new ViewContextSynchronizer(node, _displayArea));
        }
    }
}
