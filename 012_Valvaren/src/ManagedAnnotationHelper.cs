/*
 * Connects an unmanaged annotation tool, reached through the `_parent` pointer, to the managed
 * view-context model. Each public entry point wraps its work in `ApplicationThread.Execute`, so
 * the matching `...OnSTA` method runs on the application thread; most calls are synchronous and a
 * few are posted asynchronously. `SubscribeToMprSelection` stores the chosen view context's Id in
 * `_sourceGuid` and attaches property-change handlers to it. `Unadvise` detaches them, and the
 * handlers find that same view again through `TryGetLastSelectedView`. Results are written back
 * into `_parent` fields (`projMpr`, `flagResultIsTemp`, `m_dyncreator`) or passed to the
 * `ManagedCommandPool_*` calls. Spine label handlers are kept attached by watching the
 * collection-changed events of stages, display areas and view-context lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;

internal partial class ManagedAnnotationHelper
{
    /// <summary>
    /// Tool identifiers compared with `_parent-&gt;toolCurrent`. The ellipse value decides whether
    /// a slab-thickness change enqueues a mode update. The two spine label values decide whether a
    /// focus event refreshes the label display, and which label type (0 or 1) it uses. The sculpt
    /// value decides whether a command requery refreshes the sculpt properties.
    /// </summary>
    const int tl_AnnotationEllipse = 4;
    const int tl_SpineLabelVertebrae = 10;
    const int tl_SpineLabelDiscs = 11;
    const int tl_AnnotationSculpt = 16;

    /// <summary>
    /// Pointer to the unmanaged tool whose fields (`projMpr`, `flagResultIsTemp`, `m_dyncreator`,
    /// `toolCurrent`, `handleProtocolSyncronizer`) this class reads and writes. `SetTemporary`,
    /// `ShowManagedAnnotationProperties` and a few other methods skip their work when it is null.
    /// </summary>
    unsafe CValvaRenAnnotationTool* _parent;
    /// <summary>
    /// Id of the view context last passed to `SubscribeToMprSelection`, or `Guid.Empty` after a
    /// successful `Unadvise`. Every handler resolves it back to the live view through
    /// `TryGetLastSelectedView`, so they always act on the subscribed view rather than on the
    /// sender.
    /// </summary>
    Guid _sourceGuid;
    Guid _crtTool4CrosshairLength;
    /// <summary>
    /// Held in a field so the same delegate instance can be added to and later removed from
    /// `CommandManager.RequerySuggested`. WPF keeps only weak references to `RequerySuggested`
    /// handlers, so this field also keeps the delegate alive while it is subscribed.
    /// </summary>
    EventHandler m_SculptCommandCanExecuteChangedEventHandler;

    public unsafe ManagedAnnotationHelper(CValvaRenAnnotationTool* parent)
    {
        _parent = parent;
        _sourceGuid = Guid.Empty;
        _crtTool4CrosshairLength = Guid.Empty;
        m_SculptCommandCanExecuteChangedEventHandler = new EventHandler(OnSculptCommandCanExecuteChanged);
    }

    public void SubscribeToMprSelection(IViewContext source, [MarshalAs(UnmanagedType.U1)] bool resetFocus)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(SubscribeToMprSelectionOnSTA);
        // A false `resetFocus` is stored as null, not as a boxed false. The STA side only tests
        // `args[1]` for null, so keyboard focus and mouse capture are cleared only when
        // `resetFocus` is true.
        object[] args = { source, (resetFocus ? (ValueType)resetFocus : null) };
        // Synchronous, so the old handlers are detached and the new ones attached before this call
        // returns to the unmanaged caller.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    public void SubscribeToFocusEvent()
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(SubscribeToFocusEventOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    public void SubscribeToEventsForManagedSpineLabels()
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(SubscribeToEventsFromContextSpineLabelsOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    public void UnsubscribeToEventsForManagedSpineLabels()
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(UnsubscribeToEventsFromContextSpineLabelsOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    public void UnselectLastFocusedAndUnadvise()
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(UnselectLastFocusedAndUnadviseOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    public void UnselectLastFocused()
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(UnselectLastFocusedOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    public void DeactivateManagedAnnotation()
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(DeactivateManagedAnnotationOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    public void ChangePropertyForFocusedAnnotation(int A_0)
    {
        Guid sourceGuid = Guid.Empty;
        // Nothing is dispatched unless an active view context Id is found and is not empty. The
        // STA side receives only the Guid and looks the view context up again there.
        if (ActiveViewContextHelpers.TryGetActiveViewContextGuid(out sourceGuid) == true && sourceGuid != Guid.Empty)
        {
            ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(ChangePropertyForFocusedAnnotationOnSTA);
            object[] args = { sourceGuid };
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
        }
    }

    public void UpdateManagedSpineLabelDisplay(int nSpineLabelType)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(UpdateManagedSpineLabelDisplayOnSTA);
        // The second slot is the view context to update. It is null here, while
        // `OnHandleFocusEvent` fills it with the focused view context.
        object[] args = { nSpineLabelType, null };
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    public void SetMprOverrideSpineLabelWith2DOverride(int nSpineLabelType)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(SetOverrideMprSpineLabelWith2DOverrideOnSTA);
        object[] args = { nSpineLabelType };
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    public void ResetMprOverrideSpineLabelFlag(int nSpineLabelType)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(ResetMprOverrideSpineLabelFlagOnSTA);
        object[] args = { nSpineLabelType };
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    /// <summary>
    /// `nSpineLabelType` selects vertebra (0) or disc (1). `nDirection` uses the 2D convention,
    /// where 0 means head-to-foot and any other value means foot-to-head.
    /// </summary>
    public void SetMprOverrideDirectionWith2DDirection(int nSpineLabelType, int nDirection)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(SetOverrideMprDirectionOnSTA);
        object[] args = { nSpineLabelType, nDirection };
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    public void ResetMprOverrideDirection(int nSpineLabelType)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(ResetMprOverrideDirectionOnSTA);
        object[] args = { nSpineLabelType };
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    public void SetMprContextHasLabels(int nSpineLabelType)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(SetMprContextHasLabelsOnSTA);
        object[] args = { nSpineLabelType };
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    public void Reset2DStudyContextWithMprStudyContext(int nSpineLabelType)
    {
        // Calls `Reset2DStudyContextWithRootStudyContextOnSTA`. The public name and the STA method
        // name differ, so search for both when tracing this path.
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(Reset2DStudyContextWithRootStudyContextOnSTA);
        object[] args = { nSpineLabelType };
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    /// <summary>
    /// Maps the annotation permissions onto `_parent-&gt;flagResultIsTemp`. `AllowTempResult` takes
    /// precedence: a mode with both flags set gives 1. A mode with only `AllowResultDisplay` gives
    /// 0. A mode with neither flag leaves the field unchanged.
    /// </summary>
    public unsafe void SetTemporary(AnnotationMode mode)
    {
        if (_parent != null)
        {
            if ((mode & AnnotationMode.AllowTempResult) > 0 )
            {
                _parent->flagResultIsTemp = 1;
            }
            else if ((mode & AnnotationMode.AllowResultDisplay) > 0 )
            {
                _parent->flagResultIsTemp = 0;
            }
        }
    }

    public int Get2DDirectionFromMprDirection(SpineLabelDirection mprDirection)
    {
        // Compares enum names rather than values. `HeadToFoot` gives 0 and every other direction
        // gives 1, matching the 0/1 convention used by `SetOverrideMprDirectionOnSTA`.
        return (mprDirection.ToString() == SpineLabelDirection.HeadToFoot.ToString() ? 0 : 1);
    }

    public SpineLabelDirection GetMprDirectionFrom2DDirection(int direction)
    {
        // Inverse mapping. 0 gives `HeadToFoot` and any other integer gives `FootToHead`, so 2
        // maps to `FootToHead`, which converts back to 1.
        return (direction == 0 ? SpineLabelDirection.HeadToFoot : SpineLabelDirection.FootToHead);
    }

    /// <summary>
    /// Runs the command on the application thread and turns the boxed bool result into an int. It
    /// returns 0 when the command was non-null and executed, 1 when the command was null, and
    /// `E_FAIL` when `Execute` returned null.
    /// </summary>
    public static int TryExecuteManagedCommand(RoutedHrsCommand command, IViewContext viewContext)
    {
        bool success = true;
        ApplicationThread.FunctionInvokeReturn mthd = new ApplicationThread.FunctionInvokeReturn(ExecuteCommandOnSTAThread);
        object[] args = { command, viewContext };
        object result = ApplicationThread.Execute(DispatcherPriority.Normal, mthd, args);
        if (result != null)
        {
            if ((bool)result == success)
            {
                return 0;
            }
            else if ((bool)result == false)
            {
                return 1;
            }
        }
        // The COM `E_FAIL` HRESULT. `unchecked` is needed because 0x80004005 exceeds
        // `Int32.MaxValue`; it becomes the negative value -2147467259.
        const Int32 E_FAIL = unchecked((Int32)0x80004005);
        return E_FAIL;
    }

    public void SetModeRequestedCrosshairLength(CrosshairLength? length)
    {
        // Boxing a `CrosshairLength?` yields either a null reference or a boxed `CrosshairLength`.
        // The STA method therefore receives null or the plain enum value in `args[0]`.
        ValueType tmpLength = (ValueType)(length ?? (CrosshairLength?)null);
        object[] args = { tmpLength };
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(SetModeRequestedCrosshairLengthOnSTA);
        // Posted asynchronously, so this can be called from within STA handlers such as
        // `SubscribeToMprSelectionOnSTA`. The update runs after the current work finishes.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal, mthd, args);
    }

    /// <summary>
    /// Asynchronous: the study is marked not dirty only after this call returns. studyId is compared
    /// against study.Id.
    /// </summary>
    public void ResetAnnotationsAreHistorical(int studyId)
    {
        // Boxed int; `ResetAnnotationsAreHistoricalOnSTA` unboxes it with `(int)` and compares it
        // to each study's Id.
        object[] args = { studyId };
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(ResetAnnotationsAreHistoricalOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal, mthd, args);
    }

    public void DeleteAllAnnotationsInVolum()
    {
        Guid sourceGuid = Guid.Empty;
        // Same guard as `ChangePropertyForFocusedAnnotation`: the deletion is dispatched only when
        // an active, non-empty view context Id is available.
        if (ActiveViewContextHelpers.TryGetActiveViewContextGuid(out sourceGuid) == true && sourceGuid != Guid.Empty)
        {
            ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(DeleteAllAnnotationsInVolumOnSTA);
            object[] args = { sourceGuid };
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
        }
    }

    [return:MarshalAs(UnmanagedType.U1)]
    bool TryGetLastSelectedView(out IViewContext viewContext)
    {
        // Returns false when no annotation-capable view context has the Id in `_sourceGuid`. That
        // is the usual case after `Unadvise` has reset it to `Guid.Empty`, or after the view has
        // left `Root.GetRoot().ViewContexts`.
        viewContext = null;
        IViewContext prevSelectedViewContext = null;
        if(!TryGetPreviousViewContext(_sourceGuid, out prevSelectedViewContext)) return false;
        viewContext = prevSelectedViewContext;
        return prevSelectedViewContext != null;
    }

    [return:MarshalAs(UnmanagedType.U1)]
    bool TryGetPreviousViewContext(Guid previousGuid, out IViewContext selectedViewContext)
    {
        selectedViewContext = null;
        // Linear scan in which the first match wins. A context whose Id matches but that does not
        // implement `IContextAnnotation` is skipped.
        foreach (IViewContext sVC in Root.GetRoot().ViewContexts)
        {
            if (sVC != null && sVC is IContextAnnotation && sVC.Id == previousGuid)
            {
                selectedViewContext = sVC;
                return true;
            }
        }
        return false;
    }

    [return:MarshalAs(UnmanagedType.U1)]
    bool TryGetSocketGroup(IViewContext source, out IViewContextSocketGroup socketGroup)
    {
        socketGroup = null;
        // Walks clinical applications, then their socket groups, then their sockets. It returns
        // the first group that has a socket holding `source` by reference. A null `source` or a
        // missing active display protocol gives false.
        DisplayProtocol displayProtocol = Root.GetRoot().ActiveDisplayProtocol;
        if (source != null && displayProtocol != null)
        {
            foreach (IClinicalLogic logic in displayProtocol.ClinicalApplications)
            {
                foreach (IViewContextSocketGroup group in logic.SocketGroups)
                {
                    foreach (IViewContextSocket tileSocket in group.Sockets)
                    {
                        if (tileSocket.ViewContext == source)
                        {
                            socketGroup = group;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    unsafe void SubscribeToMprSelectionOnSTA(object[] args)
    {
        if (args != null)
        {
            // `oldSourceGuid` is the Id of the incoming view. It equals `_sourceGuid` only when
            // the same view is subscribed again.
            Guid oldSourceGuid = Guid.Empty;
            if (args[0] != null)
            {
                oldSourceGuid = ((IViewContext)args[0]).Id;
            }
            // For the same view, only the handlers are removed, so its focused annotation is kept.
            // For a different or null view, the previous view's focus is cleared first. This order
            // matters because `Unadvise` resets `_sourceGuid`, and `UnselectLastFocusedOnSTA`
            // needs it to find the previous view.
            if (args[0] != null && _sourceGuid == oldSourceGuid)
            {
                Unadvise();
            }
            else
            {
                UnselectLastFocusedOnSTA(null);
                Unadvise();
            }

            if (args[0] != null)
            {
                Guid newSourceGuid = ((IViewContext)args[0]).Id;
                // Set before any handler is attached, because `OnFocusedAnnotationIdOnSTA` is
                // called directly further down and finds the view through `_sourceGuid`.
                _sourceGuid = newSourceGuid;

                IContextCommon contextCommon = args[0] as IContextCommon;
                if (contextCommon != null)
                {
                    // `Unadvise` removes this handler from the view held in `_sourceGuid`, so
                    // detaching relies on this Guid staying in step with the subscription.
                    contextCommon.FocusedAnnotationId.PropertyChanged += OnFocusedAnnotationId;
                }

                IViewContextMpr viewContextMpr = args[0] as IViewContextMpr;
                if (viewContextMpr != null)
                {
                    (args[0] as IViewContextMpr).SlabThicknessMm.PropertyChanged += OnSlabThicknessMm;
                    // For an MPR view, `projMpr` is 1 only when the slab thickness is exactly 0.
                    // For example, 0.5 mm gives 0. The `VertebraLabel` handler that follows is
                    // removed before it is added, so resubscribing, or an earlier attachment by
                    // `HandleContextSpineLabelPropertyChangedOnSTA`, leaves a single attachment.
                    _parent->projMpr = ((IViewContextMpr)args[0] as IViewContextMpr).SlabThicknessMm.Value == 0f ? (byte)1 : (byte)0;
                    (viewContextMpr as IContextAnnotation).ContextSpineLabel.VertebraLabel.PropertyChanged -= OnAddVertebraLabel;
                    (viewContextMpr as IContextAnnotation).ContextSpineLabel.VertebraLabel.PropertyChanged += OnAddVertebraLabel;

                    // Requested through the asynchronous setter, so the crosshair change runs
                    // after this subscription pass completes.
                    CrosshairLength? defCrosshairLength = CrosshairLength.Mpr;
                    SetModeRequestedCrosshairLength(defCrosshairLength);
                }

                if (args[0] is IViewContextSpr)
                {
                    (args[0] as IViewContextSpr).SlabThicknessMm.PropertyChanged += OnSlabThicknessMm;
                    // SPR views use a looser threshold than MPR views: any thickness up to and
                    // including 1.0 counts. For example, 0.5 mm gives 1 here but 0 for an MPR
                    // view.
                    _parent->projMpr = (args[0] as IViewContextSpr).SlabThicknessMm.Value <= 1.0 ? (byte)1 : (byte)0;
                }

                IContextAnnotation annVC = args[0] as IContextAnnotation;
                if (annVC != null)
                {
                    annVC.AnnotationPermissions.PropertyChanged += OnAnnotationPermissions;
                    // The current permissions are applied immediately, because the
                    // `PropertyChanged` handler attached just above fires only on later changes.
                    SetTemporary(annVC.AnnotationPermissions.Value);
                    // Called directly rather than dispatched because this method already runs on
                    // the application thread. It pushes the new view's current focused annotation,
                    // if any, to the unmanaged tool.
                    OnFocusedAnnotationIdOnSTA(null);
                    TracePermissions(annVC.AnnotationPermissions.Value);
                }

                // `Unadvise` detaches this together with the view's other handlers, but only when
                // it can still find the view.
                CommandManager.RequerySuggested += m_SculptCommandCanExecuteChangedEventHandler;
            }

            if (args[1] != null)
            {
                // `Keyboard.Focus(null)` clears keyboard focus and `Mouse.Capture(null)` releases
                // any mouse capture. This runs whenever `args[1]` is non-null, even when `args[0]`
                // is null.
                Keyboard.Focus(null);
                Mouse.Capture(null);
            }
        }
    }

    void SubscribeToFocusEventOnSTA(object[] args)
    {
        // `OnHandleFocusEvent` then reacts only when a view gains focus while a spine label tool
        // is current.
        FocusViewProvider.RaiseFocusEvent += new EventHandler<CustomEventArgs>(OnHandleFocusEvent);
    }

    void SubscribeToEventsFromContextSpineLabelsOnSTA(object[] args)
    {
        // Attaches the label handlers across every stage, display area and view in the active
        // study.
        HandleContextSpineLabelPropertyChangedOnSTA(true);
    }

    void UnsubscribeToEventsFromContextSpineLabelsOnSTA(object[] args)
    {
        // The same walk as for subscribing, but handlers are only removed.
        HandleContextSpineLabelPropertyChangedOnSTA(false);
    }

    void SubscribeToCrosshairLength(IViewContext source)
    {
        IViewContextSocketGroup socketGroup = null;
        // Attaches `OnModeRequestedCrosshairLength` to every MPR view that shares `source`'s
        // socket group, not only to `source` itself. Nothing happens if no group contains
        // `source`.
        if (TryGetSocketGroup(source, out socketGroup)
            && socketGroup != null)
        {
            foreach (IViewContextSocket socket in socketGroup.Sockets)
            {
                if (socket.ViewContext != null)
                {
                    IViewContextMpr viewContextMpr = socket.ViewContext as IViewContextMpr;
                    if (viewContextMpr != null)
                    {
                        viewContextMpr.ModeRequestedCrosshairLength.PropertyChanged += OnModeRequestedCrosshairLength;
                    }
                }
            }
        }
    }

    void UnsubscribeToCrosshairLength(IViewContext source)
    {
        IViewContextSocketGroup socketGroup = null;
        // Mirror of `SubscribeToCrosshairLength`. It walks the same socket group and removes the
        // handler from each MPR view.
        if (TryGetSocketGroup(source, out socketGroup)
            && socketGroup != null)
        {
            foreach (IViewContextSocket socket in socketGroup.Sockets)
            {
                if (socket.ViewContext != null)
                {
                    IViewContextMpr viewContextMpr = socket.ViewContext as IViewContextMpr;
                    if (viewContextMpr != null)
                    {
                        viewContextMpr.ModeRequestedCrosshairLength.PropertyChanged -= OnModeRequestedCrosshairLength;
                    }
                }
            }
        }
    }

    void UnselectLastFocusedAndUnadviseOnSTA(object[] arr)
    {
        // The focus must be cleared before `Unadvise`, because `Unadvise` resets `_sourceGuid` and
        // the previous view could no longer be found.
        UnselectLastFocusedOnSTA(arr);
        Unadvise();
    }

    void UnselectLastFocusedOnSTA(object[] args)
    {
        IViewContext prevViewContext = null;
        if (!TryGetLastSelectedView(out prevViewContext)) return;
        IContextCommon prevMPRViewContext = prevViewContext as IContextCommon;
        if (prevMPRViewContext != null && prevMPRViewContext.FocusedAnnotationId != null)
        {
            // Clearing the focus raises `FocusedAnnotationId` change notifications. While still
            // subscribed, `OnFocusedAnnotationIdOnSTA` sees `Guid.Empty` and does nothing.
            prevMPRViewContext.FocusedAnnotationId.Value = Guid.Empty;
        }
    }

    void ChangePropertyForFocusedAnnotationOnSTA(object[] args)
    {
        Annotation annotation = null;
        IContextCommon value;
        IViewContext viewContext = null;
        Guid tmp;

        if (args != null && args[0] != null)
        {
            tmp = (Guid)args[0];
            if (tmp != Guid.Empty)
            {
                // Resolves the Guid to a view context in the active study. Each null check below
                // ends the work silently when a step finds nothing.
                ActiveViewContextHelpers.TryGetViewContextFromActiveStudy(ref tmp, out viewContext);
                if (viewContext != null)
                {
                    value = viewContext as IContextCommon;
                    if (value != null && value.FocusedAnnotationId != null)
                    {
                        value.Volume3d.Value.Annotations.TryGetValue(value.FocusedAnnotationId.Value, out annotation);
                        if (annotation != null)
                        {
                            // Exact type tests: a subclass of `Arrow` or `Ellipse` matches neither
                            // branch, and no other annotation type has a property change here.
                            if (annotation.GetType().Equals(typeof(Arrow)))
                            {
                                ChangePropertyForArrow((Arrow)annotation, viewContext);
                            }
                            if (annotation.GetType().Equals(typeof(Ellipse)))
                            {
                                ChangePropertyForEllipse((Ellipse)annotation, viewContext);
                            }
                        }
                    }
                }
            }
        }
    }

    void ResetMprOverrideSpineLabelFlagOnSTA(object[] args)
    {
        if (args != null)
        {
            int nSpineLabelType = (int)args[0];
            Root root = Root.GetRoot();
            if (root != null && root.ActiveStudyContext != null)
            {
                // 0 resets the vertebra override flag. Any other value, not only 1, resets the
                // disc flag.
                if (nSpineLabelType == 0)
                {
                    root.ActiveStudyContext.VertebraOverrideFlag = false;
                }
                else
                {
                    root.ActiveStudyContext.DiscOverrideFlag = false;
                }
            }
        }
    }

    void SetOverrideMprDirectionOnSTA(object[] args)
    {
        if (args != null)
        {
            int nSpineLabelType = (int)args[0];
            int nDirection = (int)args[1];
            Root root = Root.GetRoot();
            if (root != null && root.ActiveStudyContext != null)
            {
                // Unlike the reset methods, only types 0 and 1 are acted on; any other type leaves
                // the study context unchanged. The direction mapping is the same as
                // `GetMprDirectionFrom2DDirection`.
                if (nSpineLabelType == 0)
                {
                    SpineLabelDirection vertDirection = (nDirection == 0 ? SpineLabelDirection.HeadToFoot : SpineLabelDirection.FootToHead);
                    SpineLabelDirection? vertebraDirection = vertDirection;
                    root.ActiveStudyContext.OverrideVertebraDirection = vertebraDirection;
                }
                else if (nSpineLabelType == 1)
                {
                    SpineLabelDirection discDirection = (nDirection == 0 ? SpineLabelDirection.HeadToFoot : SpineLabelDirection.FootToHead);
                    SpineLabelDirection? discDirectionResult = discDirection;
                    root.ActiveStudyContext.OverrideDiscDirection = discDirectionResult;
                }
            }
        }
    }

    void ResetMprOverrideDirectionOnSTA(object[] args)
    {
        if (args != null)
        {
            int nSpineLabelType = (int)args[0];
            Root root = Root.GetRoot();
            if (root != null && root.ActiveStudyContext != null)
            {
                // Setting the override to null removes it. 0 selects vertebrae and any other value
                // selects discs.
                if (nSpineLabelType == 0)
                {
                    SpineLabelDirection? direction = null;
                    root.ActiveStudyContext.OverrideVertebraDirection = direction;
                }
                else
                {
                    SpineLabelDirection? direction = null;
                    root.ActiveStudyContext.OverrideDiscDirection = direction;
                }
            }
        }
    }

    void SetMprContextHasLabelsOnSTA(object[] args)
    {
        if (args != null)
        {
            int nSpineLabelType = (int)args[0];
            Root root = Root.GetRoot();
            if (root != null && root.ActiveStudyContext != null)
            {
                // Records that the study context holds labels of this type.
                // `Reset2DStudyContextWithRootStudyContextOnSTA` and the label-add handlers read
                // this flag later.
                if (nSpineLabelType == 0)
                {
                    root.ActiveStudyContext.ContextHasVertebraLabel = true;
                }
                else
                {
                    root.ActiveStudyContext.ContextHasDiscLabel = true;
                }
            }
        }
    }

    unsafe void Reset2DStudyContextWithRootStudyContextOnSTA(object[] args)
    {
        if (_parent != null)
        {
            // args is not null-checked; every caller passes a one-element array.
            int nSpineLabelType = (int)args[0];
            // Both display-flag resets run first. The active-display reset afterwards happens only
            // when `ManagedDisplayFlag` then reports 0 and the study context records labels of the
            // same type.
            ManagedDisplayFlagResetForSLAndAllOverrides(_parent, nSpineLabelType);
            ManagedDisplayFlagResetForSLAndDirection(_parent, nSpineLabelType);
            if (ManagedDisplayFlag(_parent, nSpineLabelType) == 0)
            {
                Root root = Root.GetRoot();
                if (nSpineLabelType == 0)
                {
                    if (root != null && root.ActiveStudyContext != null
                        && root.ActiveStudyContext.ContextHasVertebraLabel == (bool)true)
                    {
                        ManagedActiveDisplayFlagReset(_parent, 0);
                    }
                }
                else
                {
                    if (root != null && root.ActiveStudyContext != null
                        && root.ActiveStudyContext.ContextHasDiscLabel == (bool)true)
                    {
                        // The vertebra branch passes a literal 0. This branch passes
                        // `nSpineLabelType` itself, so any nonzero type reaches here.
                        ManagedActiveDisplayFlagReset(_parent, nSpineLabelType);
                    }
                }
            }
        }
    }

    void ResetAnnotationsAreHistoricalOnSTA(object[] args)
    {
        if (args != null && args[0] != null)
        {
            Root root = Root.GetRoot();
            if (root != null && root.ActiveStudyContext != null && root.ActiveStudyContext.Studies != null)
            {
                // Every study whose Id matches is updated, not only the first. `ForceWSDirty` is
                // called with all three arguments false.
                foreach (IStudy study in root.ActiveStudyContext.Studies)
                {
                    if (study.Id == (int)args[0])
                    {
                        study.ForceWSDirty(false, false, false);
                    }
                }
            }
        }
    }

    void OnModeRequestedCrosshairLength(object sender, PropertyChangedEventArgs e)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(OnModeRequestedCrosshairLengthOnSTA);
        // Posted asynchronously, so the property-change notification returns before the update
        // runs.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Asynchronous, DispatcherPriority.Normal, mthd, null);
    }

    void OnFocusedAnnotationId(object sender, PropertyChangedEventArgs e)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(OnFocusedAnnotationIdOnSTA);
        // Synchronous dispatch, so the unmanaged tool has been updated by the time the
        // focused-annotation change notification returns.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    /// <summary>
    /// Runs only for the subscribed view and a non-empty focused Id. If the focused annotation
    /// exists in the volume, `projMpr` is refreshed and its properties are pushed, then the method
    /// returns. If the Id is set but not found in the volume, the view's permissions are reapplied
    /// and a mode update is enqueued instead. An empty Id leads to neither path.
    /// </summary>
    unsafe void OnFocusedAnnotationIdOnSTA(object[] args)
    {
        Annotation annotation = null;
        IContextCommon prevMPRViewContext;
        IViewContext prevViewContext = null;
        if (TryGetLastSelectedView(out prevViewContext) == true)
        {
            prevMPRViewContext = prevViewContext as IContextCommon;
            if (prevMPRViewContext != null && prevMPRViewContext.FocusedAnnotationId != null)
            {
                Guid focusedGuid = prevMPRViewContext.FocusedAnnotationId.Value;
                if (focusedGuid != Guid.Empty
                    && prevMPRViewContext.Volume3d != null && prevMPRViewContext.Volume3d.Value != null
                    && prevMPRViewContext.Volume3d.Value.Annotations != null)
                {
                    if (prevMPRViewContext.Volume3d.Value.Annotations.Count > 0
                        && prevMPRViewContext.Volume3d.Value.Annotations.ContainsKey(focusedGuid) == true)
                    {
                        prevMPRViewContext.Volume3d.Value.Annotations.TryGetValue(focusedGuid, out annotation);
                        if (annotation != null)
                        {
                            IViewContextMpr viewContextMpr = prevViewContext as IViewContextMpr;
                            if (viewContextMpr != null)
                            {
                                // Same thickness rules as at subscription: an MPR view needs
                                // exactly 0 and an SPR view needs at most 1.0. An object
                                // implementing both interfaces gets the SPR result, because that
                                // assignment runs last.
                                _parent->projMpr = viewContextMpr.SlabThicknessMm.Value == 0f ? (byte)1 : (byte)0;
                            }
                            IViewContextSpr viewContextSpr = prevViewContext as IViewContextSpr;
                            if (viewContextSpr != null)
                            {
                                _parent->projMpr = viewContextSpr.SlabThicknessMm.Value <= 1.0f ? (byte)1 : (byte)0;
                            }
                            ShowManagedAnnotationProperties(annotation);
                            return;
                        }
                    }
                    IContextAnnotation contextAnnotation = prevViewContext as IContextAnnotation;
                    if (contextAnnotation != null)
                    {
                        AnnotationMode annotMode = contextAnnotation.AnnotationPermissions.Value;
                        SetTemporary(annotMode);
                        // Cleared here, while `ShowManagedAnnotationProperties` sets it to true.
                        // The enqueued command then updates the mode with no annotation shown.
                        _parent->m_dyncreator = false;
                        ManagedCommandPool_EnqueueCommand(_parent, CMD_UPDATE_ANNOTATION_MODE_AFTER_SELECTION, false, 0);
                    }
                }
            }
        }
    }

    void OnAddVertebraLabel(object sender, PropertyChangedEventArgs e)
    {
        // The sender is passed on because the STA side reads the new label from it as an
        // `IReadOnlyState<VertebraLabel?>`.
        object[] args = { sender };
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(OnAddVertebraLabelOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    void OnAddDiscLabel(object sender, PropertyChangedEventArgs e)
    {
        object[] args = { sender };
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(OnAddDiscLabelOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, args);
    }

    unsafe void OnAddVertebraLabelOnSTA(object[] args)
    {
        if (args != null)
        {
            VertebraLabel? vertebraLabel = null;
            // A sender of any other type leaves the label null, and nothing is done.
            if (args[0] != null && (args[0] as IReadOnlyState<VertebraLabel?>) != null)
            {
                vertebraLabel = (args[0] as IReadOnlyState<VertebraLabel?>).Value;
            }
            if (vertebraLabel != null)
            {
                string sLabel = vertebraLabel.ToString();
                // Both the removal decision and the study-context flag are read before
                // `Reset2DStudyContextWithMprStudyContext` runs, because that call can reset the
                // display flags they depend on.
                int nDirection = ManagedCommandPool_ComputeSpineLabelOvverideDirection(_parent, ANNOTATION_SPINELABELING_VERTEBRAE_DIRECTION_FOR_NO_RESET);
                Root root = Root.GetRoot();
                bool shouldRemoveLast = (root != null && root.ActiveStudyContext != null && root.ActiveStudyContext.ContextHasVertebraLabel == (bool)true);
                bool usingSecondaryDisplay = ManagedDisplayFlag(_parent, (int)0) == 0;

                // The previous label is removed only when the study context already has vertebra
                // labels and `ManagedDisplayFlag` for type 0 returns 0.
                if (shouldRemoveLast && usingSecondaryDisplay)
                {
                    ManagedCommandPool_RemoveSpineLabelByTypeAndChangeDirection(_parent, sLabel, nDirection);
                }

                Reset2DStudyContextWithMprStudyContext(0);
                string sLabelResult = null;
                // `BuildLabelAndDirection` is called twice with the same label and direction. This
                // first call passes `_parent->handleProtocolSyncronizer` as the fourth argument
                // and yields the label. The second call passes 1 and yields the direction text.
                // Both results then go to `AddSpineLabel`.
                ManagedCommandPool_BuildLabelAndDirection(_parent, (int)0, sLabel, nDirection, _parent->handleProtocolSyncronizer, ref sLabelResult);

                string sDirection = null;
                ManagedCommandPool_BuildLabelAndDirection(_parent, (int)0, sLabel, nDirection, (int)1, ref sDirection);
                ManagedCommandPool_AddSpineLabel(_parent, sLabelResult, nDirection, sDirection);
            }
        }
    }

    unsafe void OnAddDiscLabelOnSTA(object[] args)
    {
        if (args != null)
        {
            DiscLabel? discLabel = null;
            if (args[0] != null && (args[0] as IReadOnlyState<DiscLabel?>) != null)
            {
                discLabel = (args[0] as IReadOnlyState<DiscLabel?>).Value;
            }
            if (discLabel != null)
            {
                // The `DiscLabel` value is converted to `ConfigDiscLabel` by its numeric value,
                // and the member name has underscores turned into hyphens; a member named X_Y
                // gives "X-Y". If no `ConfigDiscLabel` member has that value, `GetName` returns
                // null and `Replace` throws a `NullReferenceException`.
                ConfigDiscLabel configDiscLabel = (ConfigDiscLabel)discLabel;
                string sLabel = Enum.GetName(typeof(ConfigDiscLabel), configDiscLabel).Replace('_', '-');
                int nDirection = ManagedCommandPool_ComputeSpineLabelOvverideDirection(_parent, ANNOTATION_SPINELABELING_DISK_DIRECTION_FOR_NO_RESET);
                Root root = Root.GetRoot();
                bool shouldRemoveLast = (root != null && root.ActiveStudyContext != null && root.ActiveStudyContext.ContextHasDiscLabel == (bool)true);
                // Same flow as the vertebra handler, using type 1, the disc flags and the
                // disc-specific remove and add calls.
                bool usingSecondaryDisplay = ManagedDisplayFlag(_parent, (int)1) == 0;

                if (shouldRemoveLast && usingSecondaryDisplay)
                {
                    ManagedCommandPool_RemoveDiscLabelAndChangeDirection(_parent, sLabel, nDirection);
                }

                Reset2DStudyContextWithMprStudyContext(1);
                string sLabelResult = null;
                ManagedCommandPool_BuildLabelAndDirection(_parent, (int)1, sLabel, nDirection, _parent->handleProtocolSyncronizer, ref sLabelResult);

                string sDirection = null;
                ManagedCommandPool_BuildLabelAndDirection(_parent, (int)1, sLabel, nDirection, (int)1, ref sDirection);
                ManagedCommandPool_AddDiscLabel(_parent, sLabelResult, nDirection, sDirection);
            }
        }
    }

    void OnSlabThicknessMm(object sender, PropertyChangedEventArgs e)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(OnSlabThicknessMmOnSTA);
        // Synchronous, so `projMpr` has been updated before the slab-thickness change notification
        // completes.
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    unsafe void OnSlabThicknessMmOnSTA(object[] args)
    {
        Annotation annotation = null;
        IViewContext prevViewContext = null;
        if (TryGetLastSelectedView(out prevViewContext) == true)
        {
            IViewContextMpr viewContextMpr = prevViewContext as IViewContextMpr;
            IViewContextSpr viewContextSpr = prevViewContext as IViewContextSpr;
            // Acts only if the subscribed view is MPR or SPR. When both interfaces apply, the MPR
            // threshold and the MPR focused Id are used.
            if (viewContextMpr != null || viewContextSpr != null)
            {
                if (_parent != null)
                {
                    if (viewContextMpr != null)
                    {
                        _parent->projMpr = (viewContextMpr.SlabThicknessMm.Value == 0f ? (byte)1 : (byte)0);
                    }
                    else if (viewContextSpr != null)
                    {
                        _parent->projMpr = (viewContextSpr.SlabThicknessMm.Value <= 1.0 ? (byte)1 : (byte)0);
                    }
                }

                bool sendEvent = true;
                // If the subscribed view is SPR only, `viewContextMpr` is null, and the Id comes
                // from the SPR interface.
                Guid guidFocus = (viewContextMpr != null) ? viewContextMpr.FocusedAnnotationId.Value : viewContextSpr.FocusedAnnotationId.Value;
                if (guidFocus != Guid.Empty)
                {
                    if (viewContextMpr != null)
                    {
                        viewContextMpr.Volume3d.Value.Annotations.TryGetValue(guidFocus, out annotation);
                    }
                    else
                    {
                        viewContextSpr.Volume3d.Value.Annotations.TryGetValue(guidFocus, out annotation);
                    }

                    // Only an `EllipseROI` focus, matched by exact type, has its properties pushed
                    // again. In that case no mode-update command is sent, even when the ellipse
                    // tool is current.
                    if (annotation != null && annotation.GetType().Equals(typeof(EllipseROI)))
                    {
                        sendEvent = false;
                        ShowManagedAnnotationProperties(annotation);
                    }
                }

                // For any other focus, or no focus, a mode update is enqueued, but only while the
                // ellipse tool is current.
                if (_parent != null && sendEvent && _parent->toolCurrent == tl_AnnotationEllipse)
                {
                    _parent->m_dyncreator = false;
                    ManagedCommandPool_EnqueueCommand(_parent, CMD_UPDATE_ANNOTATION_MODE_AFTER_SELECTION, false, 0);
                }
            }
        }
    }

    void OnAnnotationPermissions(object sender, PropertyChangedEventArgs e)
    {
        ApplicationThread.FunctionInvoke mthd = new ApplicationThread.FunctionInvoke(OnAnnotationPermissionsOnSTA);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, mthd, null);
    }

    unsafe void OnAnnotationPermissionsOnSTA(object[] args)
    {
        IViewContext viewContext;
        AnnotationMode annMode;
        IContextAnnotation annVC;
        if (TryGetLastSelectedView(out viewContext) == true)
        {
            annVC = viewContext as IContextAnnotation;
            if (annVC != null)
            {
                // Reapplies the new permissions to `flagResultIsTemp`, then clears `m_dyncreator`
                // before enqueuing the mode update, the same steps as the not-found branch of
                // `OnFocusedAnnotationIdOnSTA`.
                annMode = annVC.AnnotationPermissions.Value;
                SetTemporary(annMode);
                _parent->m_dyncreator = false;
                ManagedCommandPool_EnqueueCommand(_parent, CMD_UPDATE_ANNOTATION_MODE_AFTER_SELECTION, false, 0);
                TracePermissions(annMode);
            }
        }
    }

    void OnDisplayAreasChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Only Add and Remove are handled. Replace, Move and Reset leave existing subscriptions as
        // they are.
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                if (e.NewItems != null)
                {
                    SpineLabelHandlerForDAreas(e.NewItems, true);
                }
                break;
            case NotifyCollectionChangedAction.Remove:
                if (e.OldItems != null)
                {
                    SpineLabelHandlerForDAreas(e.OldItems, false);
                }
                break;
        }
    }

    /// <summary>
    /// Replace detaches handlers from the old items and attaches them to the new ones. Move and Reset change
    /// nothing.
    /// </summary>
    void OnViewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        CrosshairLength? defCrosshairLength;
        switch (e.Action)
        {
            case (NotifyCollectionChangedAction.Move):
                break;
            case (NotifyCollectionChangedAction.Add):
                if (e.NewItems != null)
                {
                    // For new views, the crosshair length and clipped-bounds setting are applied
                    // to all managed view contexts before the label handlers are attached.
                    defCrosshairLength = CrosshairLength.Mpr;
                    AllManagedViewContextsAccessor.SetModeRequestedCrosshairLength(defCrosshairLength);
                    AllManagedViewContextsAccessor.SetShowClippedVolumeBounds(false, ANNOTATION_TOOL_GUID);
                    SpineLabelHandlerForViewCtx(e.NewItems, true);
                }
                break;
            case (NotifyCollectionChangedAction.Remove):
                if (e.OldItems != null)
                {
                    SpineLabelHandlerForViewCtx(e.OldItems, false);
                }
                break;
            case (NotifyCollectionChangedAction.Replace):
                if (e.OldItems != null)
                {
                    SpineLabelHandlerForViewCtx(e.OldItems, false);
                }
                if (e.NewItems != null)
                {
                    defCrosshairLength = CrosshairLength.Mpr;
                    AllManagedViewContextsAccessor.SetModeRequestedCrosshairLength(defCrosshairLength);
                    AllManagedViewContextsAccessor.SetShowClippedVolumeBounds(false, ANNOTATION_TOOL_GUID);
                    SpineLabelHandlerForViewCtx(e.NewItems, true);
                }
                break;
            case (NotifyCollectionChangedAction.Reset):
                break;
        }
    }

    unsafe void OnHandleFocusEvent(object sender, CustomEventArgs e)
    {
        if (e.ViewGetsFocus == true)
        {
            // Only the two spine label tools react. The vertebra tool maps to type 0 and the disc
            // tool to type 1, and the focused view context is passed in the second slot.
            if (_parent->toolCurrent == tl_SpineLabelVertebrae || _parent->toolCurrent == tl_SpineLabelDiscs)
            {
                IViewContext viewContext = FocusViewProvider.FocusViewContext;
                if (viewContext != null)
                {
                    object[] args = { (int)(_parent->toolCurrent == tl_SpineLabelVertebrae ? 0 : 1), viewContext };
                    // Called directly, without going through `ApplicationThread`, on whatever
                    // thread raised the focus event.
                    UpdateManagedSpineLabelDisplayOnSTA(args);
                }
            }
        }
    }

    void ResetAllOverrides()
    {
        // One array is reused: first type 0 (vertebrae), then type 1 (discs), each clearing both
        // the override flag and the override direction.
        object[] arguments = { 0 };
        ResetMprOverrideSpineLabelFlagOnSTA(arguments);
        ResetMprOverrideDirectionOnSTA(arguments);

        arguments[0] = 1;
        ResetMprOverrideSpineLabelFlagOnSTA(arguments);
        ResetMprOverrideDirectionOnSTA(arguments);
    }

    void HandleContextSpineLabelPropertyChangedOnSTA([MarshalAs(UnmanagedType.U1)] bool activate)
    {
        // `VerifyAccess` throws `InvalidOperationException` if the caller is not on the
        // application dispatcher thread, so this must only be reached through the `...OnSTA`
        // wrappers.
        Application.Current.Dispatcher.VerifyAccess();

        IViewContextMpr viewContextMpr;
        Root root = Root.GetRoot();
        StudyContext prtCtx = root.ActiveStudyContext;
        if (prtCtx != null)
        {
            DisplayProtocol prtProto = prtCtx.DisplayProtocol;
            if (prtProto != null)
            {
                foreach (Stage stage in prtProto.Stages)
                {
                    // At every level the handler is removed before it is re-added when `activate`
                    // is true. Repeated activation leaves one subscription, and `activate` false
                    // only detaches.
                    stage.DisplayAreas.CollectionChanged -= OnDisplayAreasChanged;
                    if (activate == true)
                    {
                        stage.DisplayAreas.CollectionChanged += OnDisplayAreasChanged;
                    }

                    foreach (DisplayArea dArea in stage.DisplayAreas)
                    {
                        dArea.ViewContexts.CollectionChanged -= OnViewCollectionChanged;
                        if (activate == true)
                        {
                            dArea.ViewContexts.CollectionChanged += OnViewCollectionChanged;
                        }

                        foreach (IViewContext context in dArea.ViewContexts)
                        {
                            // Only MPR view contexts get label handlers here, whereas
                            // `SpineLabelHandlerForViewCtx` attaches them to any
                            // `IContextAnnotation`.
                            viewContextMpr = context as IViewContextMpr;
                            if (viewContextMpr != null)
                            {
                                viewContextMpr.ContextSpineLabel.VertebraLabel.PropertyChanged -= OnAddVertebraLabel;
                                viewContextMpr.ContextSpineLabel.DiscLabel.PropertyChanged -= OnAddDiscLabel;
                                if (activate == true)
                                {
                                    viewContextMpr.ContextSpineLabel.VertebraLabel.PropertyChanged += OnAddVertebraLabel;
                                    viewContextMpr.ContextSpineLabel.DiscLabel.PropertyChanged += OnAddDiscLabel;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void SpineLabelHandlerForViewCtx(IList e, [MarshalAs(UnmanagedType.U1)] bool activate)
    {
        if (e != null)
        {
            // `foreach` casts each item to `IViewContext`, so an item of another type throws
            // `InvalidCastException`. Null items are skipped.
            foreach (IViewContext viewCtx in e)
            {
                if (viewCtx != null)
                {
                    IContextAnnotation contextAnnotation = viewCtx as IContextAnnotation;
                    if (contextAnnotation != null)
                    {
                        // Removed first so that re-adding cannot duplicate the handler. This also
                        // lets the same method serve both attach and detach.
                        contextAnnotation.ContextSpineLabel.VertebraLabel.PropertyChanged -= OnAddVertebraLabel;
                        contextAnnotation.ContextSpineLabel.DiscLabel.PropertyChanged -= OnAddDiscLabel;
                        if (activate == true)
                        {
                            contextAnnotation.ContextSpineLabel.VertebraLabel.PropertyChanged += OnAddVertebraLabel;
                            contextAnnotation.ContextSpineLabel.DiscLabel.PropertyChanged += OnAddDiscLabel;
                        }
                    }
                }
            }
        }
    }

    void SpineLabelHandlerForDAreas(IList e, [MarshalAs(UnmanagedType.U1)] bool activate)
    {
        if (e != null)
        {
            foreach (DisplayArea dArea in e)
            {
                if (dArea != null && dArea.ViewContexts != null)
                {
                    // Each area's handlers are always stripped first. They are restored only for
                    // added areas, so removed areas end fully detached and added ones end with one
                    // subscription each.
                    dArea.ViewContexts.CollectionChanged -= OnViewCollectionChanged;
                    if (dArea.ViewContexts.Count > 0)
                    {
                        SpineLabelHandlerForViewCtx(dArea.ViewContexts, false);
                    }
                    if (activate == true)
                    {
                        dArea.ViewContexts.CollectionChanged += OnViewCollectionChanged;
                        if (dArea.ViewContexts.Count > 0)
                        {
                            SpineLabelHandlerForViewCtx(dArea.ViewContexts, true);
                        }
                    }
                }
            }
        }
    }

    unsafe void FindNextManagedSpineLabelToShowCase5(int nSpineLabelType, int nDirection, IViewContextMpr viewContextMpr)
    {
        VertebraLabel? tmp;
        string sLabel;
        int nDir;
        string sLabelResult = null;
        string sDirection = null;

        if (nSpineLabelType == 0)
        {
            tmp = viewContextMpr.ContextSpineLabel.VertebraLabel.Value;
            sLabel = tmp.ToString();
            nDir = nDirection;
            // A direction of -1 means "use the view's own direction". For example,
            // `VertebraDirection` `HeadToFoot` gives 0, and any other direction gives 1.
            if (nDirection == -1)
            {
                nDir = Get2DDirectionFromMprDirection(viewContextMpr.ContextSpineLabel.VertebraDirection.Value);
            }
            ManagedCommandPool_BuildLabelAndDirection(_parent, (int)0, sLabel, nDir, _parent->handleProtocolSyncronizer, ref sLabelResult);
            // The vertebra path passes the built label with a null direction string.
            ManagedCommandPool_AddSpineLabel(_parent, sLabelResult, nDir, null);
        }
        else
        {
            sLabel = Enum.GetName(typeof(ConfigDiscLabel), (ConfigDiscLabel)viewContextMpr.ContextSpineLabel.DiscLabel.Value).Replace('_', '-');
            nDir = nDirection;
            if (nDirection == -1)
            {
                nDir = Get2DDirectionFromMprDirection(viewContextMpr.ContextSpineLabel.DiscDirection.Value);
            }
            // The disc path passes the actual `nSpineLabelType` rather than a literal 1. Its built
            // result goes to `AddDiscLabel` as the label.
            ManagedCommandPool_BuildLabelAndDirection(_parent, nSpineLabelType, sLabel, nDir, _parent->handleProtocolSyncronizer, ref sDirection);
            ManagedCommandPool_AddDiscLabel(_parent, sDirection, nDir, null);
        }
    }

    void Unadvise()
    {
        IViewContext prevViewContext = null;
        // All detaching, including resetting `_sourceGuid` and removing the `RequerySuggested`
        // handler, happens only when the subscribed view can still be found. Otherwise
        // `_sourceGuid` keeps its old value.
        if (TryGetLastSelectedView(out prevViewContext) == true)
        {
            IContextCommon prevViewContextCommon = prevViewContext as IContextCommon;
            if (prevViewContextCommon != null)
            {
                prevViewContextCommon.FocusedAnnotationId.PropertyChanged -= OnFocusedAnnotationId;
            }
            IViewContextMpr prevMPRViewContext = prevViewContext as IViewContextMpr;
            if (prevMPRViewContext != null)
            {
                prevMPRViewContext.SlabThicknessMm.PropertyChanged -= OnSlabThicknessMm;
            }
            IViewContextSpr prevSPRViewContext = prevViewContext as IViewContextSpr;
            if (prevSPRViewContext != null)
            {
                prevSPRViewContext.SlabThicknessMm.PropertyChanged -= OnSlabThicknessMm;
            }
            IContextAnnotation prevVCAnnotation = prevViewContext as IContextAnnotation;
            if (prevVCAnnotation != null)
            {
                prevVCAnnotation.AnnotationPermissions.PropertyChanged -= OnAnnotationPermissions;
            }
            _sourceGuid = Guid.Empty;
            CommandManager.RequerySuggested -= m_SculptCommandCanExecuteChangedEventHandler;
        }
    }

    unsafe void ShowManagedAnnotationProperties(Annotation annotation)
    {
        if (_parent != null)
        {
            // Set before the type dispatch. An annotation whose exact type is not listed only sets
            // this flag.
            _parent->m_dyncreator = true;

            // Exact-type tests, so at most one branch runs, and a derived type matches none of
            // them.
            if (annotation.GetType().Equals(typeof(Arrow)))
            {
                ManagedAnnotationPropertiesForArrow(_parent, annotation as Arrow);
            }
            if (annotation.GetType().Equals(typeof(Distance)))
            {
                ManagedAnnotationPropertiesForDistance(_parent, annotation as Distance);
            }
            if (annotation.GetType().Equals(typeof(Ellipse)))
            {
                ManagedAnnotationPropertiesForEllipse(_parent, annotation as Ellipse);
            }
            if (annotation.GetType().Equals(typeof(EllipseROI)))
            {
                ManagedAnnotationPropertiesForEllipseROI(_parent, annotation as EllipseROI);
            }
            if (annotation.GetType().Equals(typeof(Angle)))
            {
                ManagedAnnotationPropertiesForAngle(_parent, annotation as Angle);
            }
            if (annotation.GetType().Equals(typeof(CobbAngle)))
            {
                ManagedAnnotationPropertiesForCobbAngle(_parent, annotation as CobbAngle);
            }
            if (annotation.GetType().Equals(typeof(PointAnalysis)))
            {
                ManagedAnnotationPropertiesForPointAnalysis(_parent, annotation as PointAnalysis);
            }
            if (annotation.GetType().Equals(typeof(Text)))
            {
                ManagedAnnotationPropertiesForText(_parent, annotation as Text);
            }
            if (annotation.GetType().Equals(typeof(DiscSpineLabel)))
            {
                ManagedAnnotationPropertiesForDiscSpineLabel(_parent, annotation as DiscSpineLabel);
            }
            if (annotation.GetType().Equals(typeof(VertebraSpineLabel)))
            {
                ManagedAnnotationPropertiesForVertebraSpineLabel(_parent, annotation as VertebraSpineLabel);
            }
        }
    }

    /// <summary>
    /// Both outputs are zeroed first, so they are valid even for a null context or volume.
    /// `pNoAnnotInCtx` receives the total count and `pNoAnnotInVol` only the non-temporary entries.
    /// For example, 5 annotations of which 2 are temporary give 5 and 3. Both pointers must point
    /// to writable ints.
    /// </summary>
    unsafe void GetNoOfPersistentAnnotinVolum(IContextCommon ctx, int* pNoAnnotInVol, int* pNoAnnotInCtx)
    {
        *pNoAnnotInVol = 0;
        *pNoAnnotInCtx = 0;
        if (ctx != null && ctx.Volume3d != null && ctx.Volume3d.Value != null)
        {
            *pNoAnnotInCtx = ctx.Volume3d.Value.Annotations.Count;
            foreach (Guid key in ctx.Volume3d.Value.Annotations.Keys)
            {
                Guid current = key;
                if (ctx.Volume3d.Value.Annotations[current].Temporary == (bool)false)
                {
                    *pNoAnnotInVol = *pNoAnnotInVol + 1;
                }
            }
        }
    }

    void ReplaceAnnotation(IObservableDictionary<Guid, Annotation> collection, Guid annotGuid, Annotation annotation)
    {
        // Removed first so that `Add` does not meet an existing entry with the same key.
        collection.Remove(annotGuid);
        collection.Add(annotGuid, annotation);
    }

    /// <summary>
    /// Returns a boxed bool. It is true whenever the command is non-null and
    /// `HrsCommandManager.ExecuteCommand` returns without throwing, and false only for a null
    /// command. Exceptions from the command are not caught.
    /// </summary>
    static object ExecuteCommandOnSTAThread(object[] arrParams)
    {
        bool success = true;
        RoutedHrsCommand command = (RoutedHrsCommand)arrParams[0];
        IViewContext viewContext = (IViewContext)arrParams[1];

        if (command != null)
        {
            HrsCommandManager.ExecuteCommand(command, viewContext);
        }
        else
        {
            success = false;
        }
        return success;
    }

    unsafe void OnSculptCommandCanExecuteChanged(object sender, EventArgs e)
    {
        // Raised on every WPF command requery. The sculpt properties are refreshed only while the
        // sculpt tool is current.
        if (_parent != null
            && _parent->toolCurrent == tl_AnnotationSculpt)
        {
            ManagedAnnotationPropertiesForSculpt(_parent);
        }
    }

    Color ColorFromRGB(uint inColor)
    {
        // For the eight listed inputs, the result is the input with its red and blue bytes
        // swapped. For example, 0xFF0000 gives R=0, G=0, B=0xFF, and 0x00FF00 keeps green. Any
        // other value, such as 0x808080, falls through to pure red (0xFF, 0, 0).
        if( inColor == 0x000000u ) return Color.FromRgb( (byte)0, (byte)0, (byte)0 );
        if( inColor == 0xFF0000u )  return Color.FromRgb( (byte)0, (byte)0, (byte)0xFF );
        if( inColor == 0xFFFF00u )  return Color.FromRgb( (byte)0, (byte)0xFF, (byte)0xFF );
        if( inColor == 0x00FF00u ) return Color.FromRgb( (byte)0, (byte)0xFF, (byte)0 );
        if( inColor == 0xFF00FFu ) return Color.FromRgb( (byte)0xFF, (byte)0, (byte)0xFF );
        if( inColor == 0x0000FFu )  return Color.FromRgb( (byte)0xFF, (byte)0, (byte)0 );
        if( inColor == 0xFFFFFFu )  return Color.FromRgb( (byte)0xFF, (byte)0xFF, (byte)0xFF );
        if( inColor == 0x00FFFFu )  return Color.FromRgb( (byte)0xFF, (byte)0xFF, (byte)0 );
        return Color.FromRgb( (byte)0xFF, (byte)0, (byte)0);
    }
}
