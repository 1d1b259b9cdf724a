/*
 * Connects a native layout and drag-and-drop tool, held as a raw pointer, to the managed view
 * model. Most methods move their work onto the Application dispatcher thread with a synchronous
 * Invoke. There, display areas and view contexts of the active study are looked up by Guid and
 * changed. The constructor registers the instance with the UIIntegration handler singleton.
 * Terminate clears both that registration and the native tool pointer, so calls that use _pTool
 * belong between the two. Drop targets are registered per window handle. Move, reset, select and
 * LUT requests each have a private OnUIThread counterpart that holds the actual logic.
 */
using Valvaren.Hrs.UIIntegration;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Core;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs
{
    internal unsafe partial class HrsDragDropHandler : IHrsDragDropHandler
    {
        /// <summary>
        /// Native tool pointer used by the unmanaged-viewport and montage checks; Terminate sets it
        /// to null, and those checks then receive null.
        /// </summary>
        private CValvaRenLayoutAndDDropTool* _pTool;
        /// <summary>
        /// Registered drop targets keyed by window handle; RegisterHrsDropTarget adds, replaces or
        /// removes entries.
        /// </summary>
        private Dictionary<IntPtr, IHrsDropTarget> _dropTargets;
        /// <summary>
        /// Nonzero means ApplyLinking adds an emptied view's socket group to the linked views; zero
        /// means it removes a linked one.
        /// </summary>
        private int _isLinkOnEmpty;

        public HrsDragDropHandler(CValvaRenLayoutAndDDropTool* pTool, int isLinkOnEmpty)
        {
            this._pTool = pTool;
            this._isLinkOnEmpty = isLinkOnEmpty;
            this._dropTargets = new Dictionary<IntPtr, IHrsDropTarget>();
            // Registration happens after the fields are set, so the handler is fully initialised
            // by the time it becomes reachable through UIIntegration.
            UIIntegration.HrsDragDropHandler.Get().SetHrsDragDropHandler(this);
        }

        public void Terminate()
        {
            // After this the instance holds no native tool and is no longer registered with
            // UIIntegration.
            this._pTool = null;
            UIIntegration.HrsDragDropHandler.Get().SetHrsDragDropHandler(null);
        }

        public virtual void RegisterHrsDropTarget(IntPtr wndHandle, IHrsDropTarget dropTarget, [MarshalAs(UnmanagedType.U1)] bool bRegister)
        {
            // Allocates the map as a fallback; the constructor normally allocates it already.
            if (this._dropTargets == null)
            {
                this._dropTargets = new Dictionary<IntPtr, IHrsDropTarget>();
            }
            if (bRegister)
            {
                // Indexer assignment instead of Add: registering the same handle twice replaces
                // the earlier target rather than throwing.
                this._dropTargets[wndHandle] = dropTarget;
                return;
            }
            // Unregistering an unknown handle does nothing, because Dictionary.Remove just returns
            // false.
            this._dropTargets.Remove(wndHandle);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool WhileDrag(int x, int y, [MarshalAs(UnmanagedType.U1)] bool isThumbnail, [MarshalAs(UnmanagedType.U1)] bool isUnviewedSequence, bool* bValidTarget)
        {
            IHrsDropTarget hrsDropTarget;
            // The return value says whether a registered target lies under (x, y); *bValidTarget
            // is written only in that case, so the caller must not read it after a false return.
            bool flag = this.TryGetDropTarget(x, y, out hrsDropTarget);
            bool result;
            if (flag)
            {
                IHrsDropTarget target = hrsDropTarget;
                // Invoke takes x as a separate argument and spreads this array after it, so
                // IsDropTargetValid receives (x, y, isThumbnail, isUnviewedSequence) on the UI
                // thread; its boxed bool result is unboxed into *bValidTarget.
                object[] args = new object[]
                {
                    y,
                    isThumbnail,
                    isUnviewedSequence
                };
                *bValidTarget = (bool)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new IsDropTargetValidDelegate(target.IsDropTargetValid), x, args);
                result = true;
                return result;
            }
            result = false;
            return result;
        }

        public void DropThumbnail(IHrsDropTarget target, int x, int y, int studyId, Guid seqId, Guid viewId, string seqDescription)
        {
            // A null target is ignored without any drop.
            bool flag = target != null;
            if (flag)
            {
                IHrsDropTarget target2 = target;
                // With x passed separately, PerformDrop receives (x, y, true, studyId, seqId,
                // seqDescription, viewId), so isThumbnail is always true on this path; the bool
                // that PerformDrop returns is discarded.
                object[] args = new object[]
                {
                    y,
                    true,
                    studyId,
                    seqId,
                    seqDescription,
                    viewId
                };
                // Synchronous Invoke: the caller stays blocked until the drop has been performed
                // on the UI thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new PerformDropDelegate(target2.PerformDrop), x, args);
            }
        }

        public Guid GetDropTargetId(IHrsDropTarget target)
        {
            // A null target maps to Guid.Empty, and ConvertToEmpty2DSequence passes that value on
            // unchanged.
            bool flag = target == null;
            Guid result;
            if (flag)
            {
                result = Guid.Empty;
            }
            else
            {
                // On the UI thread Id is read directly; on any other thread,
                // Module1.GetDropTargetId is invoked on the dispatcher with the target as its only
                // argument.
                bool flag2 = Application.Current.Dispatcher.CheckAccess();
                if (flag2)
                {
                    result = target.Id;
                }
                else
                {
                    result = (Guid)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new GetTargetIdDelegate(Module1.GetDropTargetId), target);
                }
            }
            return result;
        }

        public void MoveView(Guid srcDisplayAreaGuid, Guid targetDisplayAreaGuid, Guid targetViewGuid)
        {
            // Invoke puts srcDisplayAreaGuid first, so MoveViewOnUIThread receives (source area,
            // target area, target view) in its declared order.
            object[] args = new object[]
            {
                targetDisplayAreaGuid,
                targetViewGuid
            };
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new MoveViewDelegate(MoveViewOnUIThread), srcDisplayAreaGuid, args);
        }

        public void RemoveUnmanagedViewAndReset(Guid displayAreaGuid, Guid viewGuid, Guid seqGuid)
        {
            // Invoke puts displayAreaGuid first, so the UI-thread method receives
            // (displayAreaGuid, viewGuid, seqGuid).
            object[] args = new object[]
            {
                viewGuid,
                seqGuid
            };
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new RemoveUnmanagedViewAndResetDelegate(RemoveUnmanagedViewAndResetOnUIThread), displayAreaGuid, args);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsUnmanagedViewport(Guid guid)
        {
            // Runs Module1.IsNotSequenceViewContext synchronously on the UI thread and unboxes its
            // result.
            return (bool)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new IsUnmanagedViewportDelegate(Module1.IsNotSequenceViewContext), guid);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsUnmanagedFloatingWindowFromPoint(tagPOINT pt, out Guid targetId)
        {
            // First tests the window found at pt. If that is not an unmanaged viewport, it tests
            // the child found there by ChildWindowFromPointEx with flags 0. targetId comes from
            // whichever check ran last.
            IntPtr value = (IntPtr)Module1.WindowFromPoint(pt);
            bool result;
            if (Module1.IsUnmanagedViewportImp((HWND__*)value, this._pTool, out targetId))
            {
                result = true;
            }
            else
            {
                result = Module1.IsUnmanagedViewportImp(Module1.ChildWindowFromPointEx((HWND__*)value, pt, 0u), this._pTool, out targetId);
            }
            return result;
        }

        public void SetLutToDefault(Guid guid)
        {
            // Action<Guid> serves as the dispatcher target; the call blocks until the LUT has been
            // handled.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<Guid>(SetLutToDefaultOnUIThread), guid);
        }

        public Guid ConvertToEmpty2DSequence(IHrsDropTarget hrsDropTarget)
        {
            // GetDropTargetId resolves the Id on the UI thread when needed before the conversion.
            return Module1.ConvertToEmpty2DSequenceOnUi(GetDropTargetId(hrsDropTarget));
        }

        public void SelectView(Guid guid)
        {
            // Background priority: Invoke still blocks the caller, but the selection waits behind
            // dispatcher work of higher priority, such as input and rendering.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new SelectViewDelegate(SelectViewOnUIThread), guid);
        }

        private void MoveViewOnUIThread(Guid srcDisplayAreaGuid, Guid targetDisplayAreaGuid, Guid targetViewGuid)
        {
            IViewContext viewContext = null;
            DisplayArea displayArea = null;
            DisplayArea srcDisplayArea = null;
            Guid g = srcDisplayAreaGuid;
            // The TryGet return values are ignored; success is judged only by the null checks
            // below.
            DisplayProtocolMapper.TryGetDisplayAreaFromActiveStudy(g, out srcDisplayArea);
            g = targetDisplayAreaGuid;
            DisplayProtocolMapper.TryGetDisplayAreaFromActiveStudy(g, out displayArea);
            g = targetViewGuid;
            DisplayProtocolMapper.TryGetViewContextFromActiveStudy(g, out viewContext);
            bool flag = viewContext != null && displayArea != null && displayArea.ViewContexts != null;
            if (flag)
            {
                // The view context is taken out of the area named by targetDisplayAreaGuid...
                displayArea.ViewContexts.Remove(viewContext);
            }
            bool flag2 = srcDisplayArea != null && srcDisplayArea.ViewContexts != null;
            if (flag2)
            {
                // ...and added to the area named by srcDisplayAreaGuid, so the move runs from the
                // target area to the source area. If the target area is missing, the view is still
                // added to the source area.
                srcDisplayArea.ViewContexts.Add(viewContext);
            }
        }

        private void RemoveUnmanagedViewAndResetOnUIThread(Guid displayAreaGuid, Guid viewGuid, Guid seqGuid)
        {
            DisplayArea displayArea = DisplayProtocolMapper.GetDisplayAreaFromActiveStudy(displayAreaGuid);
            IViewContext viewContext = DisplayProtocolMapper.GetViewContextFromActiveStudy(viewGuid);
            // Without a view context nothing is done, not even the reset policy.
            bool flag = viewContext == null;
            if (!flag)
            {
                bool flag2 = displayArea != null && displayArea.ViewContexts != null;
                if (flag2)
                {
                    // The view is removed, relinked by ApplyLinking while it is out of the area,
                    // and then added back, so the area sees a remove followed by an add of the
                    // same context.
                    displayArea.ViewContexts.Remove(viewContext);
                    this.ApplyLinking(viewContext);
                    displayArea.ViewContexts.Add(viewContext);
                }
                // The reset policy is applied even when the display area was not found.
                this.ApplyResetViewPolicy(viewContext);
                IContextSequence contextSequence = viewContext as IContextSequence;
                ISequence sequence = contextSequence != null ? ((IReadOnlyState<ISequence>)contextSequence.Sequence).Value : null;
                // The volume is refreshed only when the view still shows the sequence named by
                // seqGuid.
                bool flag3 = contextSequence != null && sequence != null && sequence.Id == seqGuid;
                if (flag3)
                {
                    IContextCommon contextCommon = viewContext as IContextCommon;
                    bool flag4 = contextCommon != null;
                    if (flag4)
                    {
                        IVolume3d value = ((IReadOnlyState<IVolume3d>)contextCommon.Volume3d).Value;
                        // The state is assigned null and then its old value, so it passes through
                        // a change instead of being assigned the same volume once.
                        contextCommon.Volume3d.Value = null;
                        contextCommon.Volume3d.Value = value;
                    }
                }
            }
        }

        private void ApplyResetViewPolicy(IViewContext viewContext)
        {
            // Searches every clinical application of the active display protocol, group by group,
            // for the socket holding this exact view context; == on an interface compares
            // references.
            foreach (IClinicalLogic current in Root.GetRoot().ActiveDisplayProtocol.ClinicalApplications)
            {
                using (IEnumerator<IViewContextSocketGroup> enumerator2 = current.SocketGroups.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        IViewContextSocketGroup current2 = enumerator2.Current;
                        using (IEnumerator<IViewContextSocket> enumerator3 = current2.Sockets.GetEnumerator())
                        {
                            while (enumerator3.MoveNext())
                            {
                                bool flag = enumerator3.Current.ViewContext == viewContext;
                                if (flag)
                                {
                                    // The policy comes from the clinical application that owns the
                                    // matching socket and is applied to the whole socket group,
                                    // not only to this view.
                                    IResetGroupPolicy resetGroupPolicy = current.GetPolicy(PolicyId.ResetGroupPolicy) as IResetGroupPolicy;
                                    bool flag2 = resetGroupPolicy != null;
                                    if (flag2)
                                    {
                                        resetGroupPolicy.Apply(current2);
                                    }
                                    // Returns at the first match, with or without a policy, so a
                                    // view in several groups is reset only through the first group
                                    // found.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ApplyLinking(IViewContext viewContext)
        {
            using (IEnumerator<IClinicalLogic> enumerator = Root.GetRoot().ActiveDisplayProtocol.ClinicalApplications.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IClinicalLogic current = enumerator.Current;
                    using (IEnumerator<IViewContextSocketGroup> enumerator2 = current.SocketGroups.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            IViewContextSocketGroup current2 = enumerator2.Current;
                            using (IEnumerator<IViewContextSocket> enumerator3 = current2.Sockets.GetEnumerator())
                            {
                                while (enumerator3.MoveNext())
                                {
                                    bool flag = enumerator3.Current.ViewContext == viewContext;
                                    if (flag)
                                    {
                                        IContextSequence contextSequence = viewContext as IContextSequence;
                                        IReadOnlyState<ISequence> readOnlyState;
                                        if (contextSequence != null && contextSequence.Sequence != null)
                                        {
                                            readOnlyState = contextSequence.Sequence;
                                        }
                                        else
                                        {
                                            readOnlyState = null;
                                        }
                                        IReadOnlyState<ISequence> readOnlyState2 = readOnlyState;
                                        // Linking changes only when the view's sequence state
                                        // exists but holds no sequence, that is, the view is
                                        // empty, and the protocol context has a linked-views
                                        // collection.
                                        bool flag2 = readOnlyState2 != null && readOnlyState2.Value == null && current.DisplayProtocolContext != null && current.DisplayProtocolContext.LinkedViews != null && current.DisplayProtocolContext.LinkedViews.Value != null;
                                        if (flag2)
                                        {
                                            LinkedViewsCollection linkedViewsCollection = current.DisplayProtocolContext.LinkedViews.Value;
                                            // With _isLinkOnEmpty nonzero, an empty view that is
                                            // not yet linked gets its socket group added; with it
                                            // zero, a linked empty view gets its group removed;
                                            // any other combination leaves the links as they are.
                                            bool flag3 = this._isLinkOnEmpty != 0 && !linkedViewsCollection.LinkedViews.Contains(viewContext);
                                            if (flag3)
                                            {
                                                // The collection returned by AddSocketGroup is
                                                // assigned back to LinkedViews.Value;
                                                // RemoveSocketGroup below is handled the same way.
                                                current.DisplayProtocolContext.LinkedViews.Value = linkedViewsCollection.AddSocketGroup(current2);
                                            }
                                            else
                                            {
                                                bool flag4 = this._isLinkOnEmpty == 0 && linkedViewsCollection.LinkedViews.Contains(viewContext);
                                                if (flag4)
                                                {
                                                    current.DisplayProtocolContext.LinkedViews.Value = linkedViewsCollection.RemoveSocketGroup(current2);
                                                }
                                            }
                                        }
                                        // Returns at the first socket holding the view, whether or
                                        // not the links changed.
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the sequence of the view named by soureceGuid into the view named by targetGuid,
        /// but only when both are sequence contexts.
        /// </summary>
        private void SetSequenceOnUIThread(Guid soureceGuid, Guid targetGuid)
        {
            IContextSequence contextSequence = null;
            IContextSequence contextSequence2 = null;
            IViewContext viewContext = null;
            DisplayProtocolMapper.TryGetViewContextFromActiveStudy(targetGuid, out viewContext);
            IViewContext viewContext2 = null;
            DisplayProtocolMapper.TryGetViewContextFromActiveStudy(soureceGuid, out viewContext2);
            contextSequence = (viewContext as IContextSequence);
            contextSequence2 = (viewContext2 as IContextSequence);
            bool flag = contextSequence != null && contextSequence2 != null;
            if (flag)
            {
                contextSequence.Sequence.Value = ((IReadOnlyState<ISequence>)contextSequence2.Sequence).Value;
            }
        }

        private void SelectViewOnUIThread(Guid sourceGuid)
        {
            IViewContext viewContext = null;
            DisplayProtocolMapper.TryGetViewContextFromActiveStudy(sourceGuid, out viewContext);
            bool flag = viewContext != null;
            if (flag)
            {
                // Only a Selectable view that has a Selection and whose Volume3d state holds a
                // volume is selected, so empty views stay unselected.
                Selectable selectable = viewContext as Selectable;
                bool flag2 = selectable != null && selectable.Selection != null;
                if (flag2)
                {
                    IContextCommon contextCommon = viewContext as IContextCommon;
                    bool flag3 = contextCommon != null && contextCommon.Volume3d != null && ((IReadOnlyState<IVolume3d>)contextCommon.Volume3d).Value != null;
                    if (flag3)
                    {
                        // The view asks its own Selection to select it.
                        selectable.Selection.Select(selectable);
                    }
                }
            }
        }

        private void SetLutToDefaultOnUIThread(Guid guid)
        {
            IViewContext viewContext = null;
            DisplayProtocolMapper.TryGetViewContextFromActiveStudy(guid, out viewContext);
            // Only IContextIp views have a LUT to reset.
            IContextIp contextIp = viewContext as IContextIp;
            bool flag = contextIp != null;
            if (flag)
            {
                // Starts from the view's current volume; if none is loaded, the first volume of
                // its sequence is used instead.
                IVolume3d volume3d = ((IReadOnlyState<IVolume3d>)(viewContext as IContextCommon).Volume3d).Value;
                bool flag2 = volume3d == null;
                if (flag2)
                {
                    IContextSequence contextSequence = viewContext as IContextSequence;
                    ISequence sequence = contextSequence != null && contextSequence.Sequence != null ? ((IReadOnlyState<ISequence>)contextSequence.Sequence).Value : null;
                    // Any missing link in that chain ends the method without touching the LUT: no
                    // sequence state, no sequence, no volume list, or an empty list.
                    bool flag3 = contextSequence == null || contextSequence.Sequence == null || sequence == null || sequence.Volumes == null || sequence.Volumes.Count == 0;
                    if (flag3)
                    {
                        return;
                    }
                    volume3d = sequence.Volumes[0];
                    bool flag4 = volume3d == null;
                    if (flag4)
                    {
                        return;
                    }
                }
                IImage refImage = volume3d.RefImage;
                bool flag5 = refImage != null && refImage.DefaultLut != null;
                if (flag5)
                {
                    // The LUT state becomes the reference image's default LUT; with no reference
                    // image or no default LUT, it stays as it is.
                    contextIp.Lut.Value = refImage.DefaultLut;
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsDropTargetMontageWindow(tagPOINT pt)
        {
            // Passes the native tool pointer, which is null after Terminate.
            return Module1.IsDropTargetMontageWindow(this._pTool, pt);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsSprViewOnUIThread(Guid viewGuid)
        {
            IViewContext viewContext = null;
            DisplayProtocolMapper.TryGetViewContextFromActiveStudy(viewGuid, out viewContext);
            // True only for a view context found for viewGuid that implements IViewContextSpr.
            return viewContext != null && viewContext is IViewContextSpr;
        }

        /// <summary>
        /// Each Invoke that uses these delegates passes the first parameter separately and the rest
        /// in an object array, so the array order must follow these signatures.
        /// </summary>
        private delegate void MoveViewDelegate(Guid srcDisplayAreaGuid, Guid targetDisplayAreaGuid, Guid targetViewGuid);

        [return: MarshalAs(UnmanagedType.U1)]
        private delegate bool PerformDropDelegate(int x, int y, [MarshalAs(UnmanagedType.U1)] bool isThumbnail, long studyId, Guid seqGuid, string seqDescription, Guid viewGuid);

        private delegate void RemoveUnmanagedViewAndResetDelegate(Guid displayAreaGuid, Guid viewGuid, Guid seqGuid);

        [return: MarshalAs(UnmanagedType.U1)]
        private delegate bool IsSprViewOnUIThreadDelegate(Guid viewGuid);

        private delegate void SelectViewDelegate(Guid sourceGuid);

        [return: MarshalAs(UnmanagedType.U1)]
        private delegate bool IsDropTargetValidDelegate(int x, int y, [MarshalAs(UnmanagedType.U1)] bool isThumbnail, [MarshalAs(UnmanagedType.U1)] bool isUnviewedSequence);

        private delegate void SetSequenceDelegate(Guid sourceGuid, Guid targetGuid);
    }
}
