/*
 * Wraps one view context, found by Guid in the active study through DisplayProtocolMapper, and
 * runs its work on the WPF application dispatcher thread. The constructor stores the Guid and
 * synchronously runs Initialize on the application thread, which caches the context as an MPR or
 * SPR context. Every public member except the two parameterless MPR and SPR getters checks
 * Dispatcher.CheckAccess. On the UI thread it calls the matching OnUIThread worker directly;
 * otherwise it blocks on Dispatcher.Invoke through a private delegate type and casts the boxed
 * result back. The projection, slab, LUT and volume workers use the cached fields. The group, VR
 * and empty-view workers repeat the lookup on every call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;

internal partial class ViewContextHelper
{
    /// <summary>
    /// Guid of the wrapped view context; set once in the constructor and used by every fresh
    /// lookup.
    /// </summary>
    Guid _id;
    /// <summary>
    /// Cached at construction and only non-null when the looked-up context is a ViewContextMpr; the
    /// Try* members check it before the SPR cache.
    /// </summary>
    ViewContextMpr _viewContextMpr;
    /// <summary>
    /// Cached at construction and only non-null when the looked-up context is a ViewContextSpr;
    /// used by the Try* members only when no MPR context is cached.
    /// </summary>
    ViewContextSpr _viewContextSpr;

    /// <summary>
    /// Each delegate type mirrors one OnUIThread worker so Dispatcher.Invoke can marshal it with
    /// matching argument and return types.
    /// </summary>
    delegate int GetViewContextGroupDelegate(Collection<Guid> groupedViewContextGuids);

    delegate ViewContextMpr GetMPRViewContextWithGroupDelegate(ValueType isGroup);

    delegate bool SetProjectionDelegate(ProjectionMode mode);

    delegate bool GetProjectionDelegate(Enum mode);

    delegate bool SetSlabThicknessDelegate(double thickness);

    delegate bool GetSlabThicknessDelegate(ValueType thickness);

    delegate bool GetSlabAndProjectionDelegate(ValueType slabThickness, Enum mode);

    delegate Lut GetLutDelegate();

    delegate IVolume3d GetVolumeDelegate();

    delegate bool SetLutDelegate(Lut lut);

    delegate bool TryGetStudyIdDelegate(ValueType id);

    delegate ViewContextVR GetVRViewContextWithGroupDelegate(ValueType isGroup);

    delegate ViewContextVR GetVRViewContextDelegate();

    delegate bool IsEmptyViewDelegate();

    delegate byte GetVRBoundingBoxVisibilityDelegate();

    delegate tagEDPEVROrientationOptions GetVROrientationDelegate();

    delegate bool TryGetVRIntensityTransformDelegate(ValueType isDefault, ValueType window, ValueType value);

    delegate List<string> GetVRPresetsNamesDelegate();

    delegate String GetActivePresetName4ContextDelegate();

    /// <summary>
    /// Run on the application thread by the constructor; the args array is not read. When the
    /// lookup yields null, both caches stay null and the cache-based Try* members return false.
    /// </summary>
    void Initialize(Object[] args)
    {
        IViewContext viewContext;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(_id, out viewContext);
        if (viewContext != null)
        {
            _viewContextMpr = viewContext as ViewContextMpr;
            _viewContextSpr = viewContext as ViewContextSpr;
        }
    }

    /// <summary>
    /// Appends to the caller's collection the Ids of every other view context that shares a socket
    /// group with this one, then returns the collection's total Count, including any entries it
    /// held beforehand. Example: the collection holds Id A, and the group holds this context plus
    /// contexts with Ids A and B. Only B is added, so the result is 2.
    /// </summary>
    int GetViewContextGroupOnUIThread(Collection<Guid> groupedViewContextGuids)
    {
        //--------- Get the MPR view context -----------//
        IViewContext viewContext;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(_id, out viewContext);
        var mprContext = viewContext as ViewContextMpr;
        // A non-MPR context returns 0 and leaves the collection untouched. A failed lookup (null)
        // does not return here; it falls through and returns the existing count, because the null
        // chain below leaves clinicalApps null.
        if (viewContext != null && mprContext == null) return 0; //not a MPR view context

        //--------- Get all MPR view contexts of the synchronized display sets -----------//
        var clinicalApps = (viewContext?.DisplayArea?.Stage?.DisplayProtocol != null)
            ? viewContext.DisplayArea.Stage.DisplayProtocol.ClinicalApplications
            : null;
        // Any null link in the DisplayArea, Stage or DisplayProtocol chain skips the whole search.
        if (clinicalApps != null)
        {
            //-- iterate through the socket groups ----//
            foreach (var clinicalApp in clinicalApps)
            {
                foreach (var socketGroup in clinicalApp.SocketGroups)
                {
                    var sockets = socketGroup.Sockets;

                    //-------- check whether this view context is in the socket group or not ------//
                    var containsContextInGroup = sockets.Any(
                        socket => ViewContextSocketInspector.Create(socket).ContainsViewContext(viewContext));

                    if (containsContextInGroup)
                    {
                        //iterate through the display set to collected the Guids
                        foreach (var socket in sockets)
                        {
                            var socketInspector = ViewContextSocketInspector.Create(socket);
                            var contexts = socketInspector.GetViewContexts();
                            for (Int32 i = 0; i < contexts.Length; i++)
                            {
                                var context = contexts[i];
                                var contextId = context.Id;
                                // Excludes this helper's own context and skips Ids already
                                // present, so each Id appears in the collection at most once, even
                                // when it occurs in several groups or sockets.
                                if (context != viewContext && !groupedViewContextGuids.Contains(contextId))
                                {
                                    groupedViewContextGuids.Add(contextId);
                                }
                            }
                        }
                    }
                }
            }
        }
        return groupedViewContextGuids.Count;
    }

    /// <summary>
    /// Looks the context up again instead of using _viewContextMpr, so it reflects the active study
    /// at call time; returns null when the lookup fails or the context is not MPR.
    /// </summary>
    ViewContextMpr GetMPRViewContextOnUIThread()
    {
        ViewContextMpr viewContextMPR = null;
        IViewContext viewContext;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(_id, out viewContext);
        if (viewContext != null)
        {
            viewContextMPR = viewContext as ViewContextMpr;
        }
        return viewContextMPR;
    }

    /// <summary>
    /// Looks the context up again at call time; returns null when the lookup fails or the context
    /// is not SPR.
    /// </summary>
    ViewContextSpr GetSPRViewContextOnUIThread()
    {
        ViewContextSpr viewContextSPR = null;
        IViewContext viewContext;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(_id, out viewContext);
        if (viewContext != null)
        {
            viewContextSPR = viewContext as ViewContextSpr;
        }
        return viewContextSPR;
    }

    /// <summary>
    /// Writes only to a cached context. MPR wins when present, SPR is tried only when no MPR
    /// context is cached, and false means neither exists.
    /// </summary>
    bool TrySetProjectionOnUIThread(ProjectionMode mode)
    {
        var viewContextMPR = _viewContextMpr;
        if (viewContextMPR != null)
        {
            viewContextMPR.ProjectionMode.Value = mode;
            return true;
        }

        var viewContextSPR = _viewContextSpr;
        if (viewContextSPR != null)
        {
            viewContextSPR.ProjectionMode.Value = mode;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same MPR-then-SPR precedence as the projection setter; the value is assigned as
    /// given, without range checks in this code.
    /// </summary>
    bool TrySetSlabThicknessOnUIThread(Double thickness)
    {
        var viewContextMPR = _viewContextMpr;
        if(viewContextMPR != null)
        {
            viewContextMPR.SlabThicknessMm.Value = thickness;
            return true;
        }

        var viewContextSPR = _viewContextSpr;
        if(viewContextSPR != null)
        {
            viewContextSPR.SlabThicknessMm.Value = thickness;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Requires the cached context's Lut property to be non-null as well; a context whose Lut is
    /// null counts as unavailable, and the SPR context is tried next.
    /// </summary>
    bool TrySetLutOnUIThread(Lut lut)
    {
        var viewContextMPR = _viewContextMpr;
        if (viewContextMPR != null && viewContextMPR.Lut != null)
        {
            _viewContextMpr.Lut.Value = lut;
            return true;
        }

        var viewContextSPR = _viewContextSpr;
        if (viewContextSPR != null && viewContextSPR.Lut != null)
        {
            _viewContextSpr.Lut.Value = lut;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null when no cached context has a Lut property. It also returns null when that
    /// property's Value is null, and TryGetLut treats both cases as failure.
    /// </summary>
    Lut GetLutOnUIThread()
    {
        var viewContextMPR = _viewContextMpr;
        if (viewContextMPR != null && viewContextMPR.Lut != null)
        {
            return viewContextMPR.Lut.Value;
        }

        var viewContextSPR = _viewContextSpr;
        if (viewContextSPR != null && viewContextSPR.Lut != null)
        {
            return viewContextSPR.Lut.Value;
        }

        return null;
    }

    IVolume3d GetVolumeOnUIThread()
    {
        // Views both caches through the shared IContextCommon interface; ?? picks the MPR context
        // first and falls back to SPR.
        var viewContext = ((IContextCommon)_viewContextMpr) ?? (IContextCommon)_viewContextSpr;
        if ((viewContext != null) && (viewContext.Volume3d != null))
        {
            return viewContext.Volume3d.Value;
        }

        return null;
    }
    /// <summary>
    /// Always looks the context up afresh, because no VR context is cached at construction.
    /// </summary>
    ViewContextVR GetVRViewContextOnUIThread()
    {
        ViewContextVR viewContextVR = null;
        IViewContext viewContext;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(_id, out viewContext);
        if (viewContext != null)
        {
            viewContextVR = viewContext as ViewContextVR;
        }
        return viewContextVR;
    }

    /// <summary>
    /// Reports empty only when the context is found, implements IContextCommon, and has no Sequence
    /// or a Sequence whose Value is null. A failed lookup returns false, not true.
    /// </summary>
    bool IsEmptyViewOnUIThread()
    {
        IViewContext viewContext;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(_id, out viewContext);
        if (viewContext != null)
        {
            var contextCommon = viewContext as IContextCommon;
            if(contextCommon != null)
            {
                if(contextCommon.Sequence == null || contextCommon.Sequence.Value == null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Calls the public GetVRViewContext, which on the UI thread passes the CheckAccess test and
    /// runs its worker directly without re-dispatching.
    /// </summary>
    byte GetVRBoundingBoxVisibilityOnUIThread()
    {
        const Boolean on = true;

        ViewContextVR context = this.GetVRViewContext();
        if ( (context != null) && (context.ShowClippedVolumeBounds != null))
        {
            // Encodes the flag as a byte: 1 when it is true, 0 otherwise. A missing VR context or
            // flag also yields 0, so 0 cannot distinguish off from unavailable.
            Byte visibality = (Byte)((context.ShowClippedVolumeBounds.Value == on) ? 1 : 0);
            return visibality;
        }
        return 0;
    }

    /// <summary>
    /// Maps Orientation.Value through Module1.ClassifyOrientation; returns EDPE_VRORIENTATION_NONE
    /// when there is no VR context or no Orientation property.
    /// </summary>
    tagEDPEVROrientationOptions GetVROrientationOnUIThread()
    {
        var viewContext = this.GetVRViewContext();
        if (viewContext != null && viewContext.Orientation != null)
        {
            return Module1.ClassifyOrientation(viewContext.Orientation.Value);
        }
        else
        {
            return tagEDPEVROrientationOptions.EDPE_VRORIENTATION_NONE;
        }
    }

    List<string> GetVRPresetsNamesOnUIThread()
    {
        List<string>presets = new List<string>();
        // The empty list created above is discarded; the result is the new list built by ToList
        // from the helper's names for the current VR context.
        presets= WindowLevel3DPresetsHelpers.Get3DPresetsNames4View(GetVRViewContext()).ToList();
   
        return presets;
    }

    String GetActivePresetName4ContextOnUIThread()
    {
        return WindowLevel3DPresetsHelpers.GetActive3DPresetName4View(GetVRViewContext(), false);
    }

    /// <summary>
    /// Synchronous execution makes Initialize finish, and the caches get filled, before the
    /// constructor returns, whichever thread constructs the helper.
    /// </summary>
    public ViewContextHelper(Guid id)
    {
        _id = id;
        var dgt = new ApplicationThread.FunctionInvoke(Initialize);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, dgt, null);
    }

    /// <summary>
    /// The Invoke path blocks the calling thread until the worker finishes on the dispatcher
    /// thread. Because the caller's collection is modified in place, the added Ids are visible to
    /// the caller as well as counted.
    /// </summary>
    public Int32 GetViewContextGroup(Collection<Guid> groupedViewContextGuids)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return GetViewContextGroupOnUIThread(groupedViewContextGuids);
        }

        return (Int32)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                                     new GetViewContextGroupDelegate(
                                                                         GetViewContextGroupOnUIThread),
                                                                     groupedViewContextGuids);
    }

    public ViewContextMpr GetMPRViewContext(ValueType isGroup)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return GetMPRViewContextWithGroupOnUIThread(isGroup);
        }

        return (ViewContextMpr)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                                     new GetMPRViewContextWithGroupDelegate(
                                                                         GetMPRViewContextWithGroupOnUIThread),
                                                                     isGroup);
    }

    /// <summary>
    /// Returns the cache without dispatching, so it reflects only the context found at
    /// construction.
    /// </summary>
    public ViewContextMpr GetMPRViewContext()
    {
        return _viewContextMpr;
    }

    /// <summary>
    /// Returns the cached SPR context as set at construction, without dispatching or a new lookup.
    /// </summary>
    public ViewContextSpr GetSPRViewContext()
    {
        return _viewContextSpr;
    }

    public bool TrySetProjection(ProjectionMode mode)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return TrySetProjectionOnUIThread(mode);
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                               new SetProjectionDelegate(TrySetProjectionOnUIThread),
                                                               mode);
    }
    public bool TryGetProjection(Enum mode)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return TryGetProjectionOnUIThread(mode);
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                               new GetProjectionDelegate(TryGetProjectionOnUIThread),
                                                               mode);
    }

    public bool TrySetSlabThickness(Double thickness)
    {
        if(Application.Current.Dispatcher.CheckAccess())
        {
            return TrySetSlabThicknessOnUIThread(thickness);
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                            new SetSlabThicknessDelegate(TrySetSlabThicknessOnUIThread),
                                                            thickness);
    }

    public bool TryGetSlabThickness(ValueType thickness)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return TryGetSlabThicknessOnUIThread(thickness);
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                            new GetSlabThicknessDelegate(TryGetSlabThicknessOnUIThread),
                                                            thickness);
    }

    public bool TryGetSlabAndProjection(ValueType slabThickness, Enum mode)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return TryGetSlabAndProjectionOnUIThread(slabThickness, mode);
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                            new GetSlabAndProjectionDelegate(TryGetSlabAndProjectionOnUIThread),
                                                            slabThickness, mode);
    }

    /// <summary>
    /// On failure the caller's lut is left unchanged; it is overwritten only with a non-null
    /// result.
    /// </summary>
    public bool TryGetLut(ref Lut lut)
    {
        Lut returnedLut;
        if (Application.Current.Dispatcher.CheckAccess())
        {
            returnedLut = GetLutOnUIThread();
        }
        else
        {
            returnedLut = (Lut)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new GetLutDelegate(GetLutOnUIThread));
        }
        if (returnedLut != null)
        {
            lut = returnedLut;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike TryGetLut, this always overwrites volume, so on failure the caller's variable becomes
    /// null.
    /// </summary>
    public bool TryGetVolume(ref IVolume3d volume)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            volume = GetVolumeOnUIThread();
        }
        else
        {
            volume = (IVolume3d)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new GetVolumeDelegate(GetVolumeOnUIThread));
        }

        return volume == null ? false : true;
    }

    public bool TrySetLut(Lut lut)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return TrySetLutOnUIThread(lut);
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                               new SetLutDelegate(TrySetLutOnUIThread),
                                                               lut);
    }

    public bool TryGetStudyId(ValueType studyId)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return TryGetStudyIdOnUIThread(studyId);
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                               new TryGetStudyIdDelegate(TryGetStudyIdOnUIThread),
                                                               studyId);
    }

    public ViewContextVR GetVRViewContext(ValueType isGroup)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return GetVRViewContextWithGroupOnUIThread(isGroup);
        }

        return (ViewContextVR)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                                     new GetVRViewContextWithGroupDelegate(
                                                                         GetVRViewContextWithGroupOnUIThread),
                                                                     isGroup);
    }

    /// <summary>
    /// Used internally by the VR bounding-box, orientation and preset workers, which call it while
    /// already on the UI thread.
    /// </summary>
    public ViewContextVR GetVRViewContext()
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return GetVRViewContextOnUIThread();
        }

        return (ViewContextVR)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                                     new GetVRViewContextDelegate(
                                                                         GetVRViewContextOnUIThread));
    }

    public bool IsEmptyView()
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return IsEmptyViewOnUIThread();
        }

        return (Boolean)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                            new IsEmptyViewDelegate(IsEmptyViewOnUIThread));
    }

    /// <summary>
    /// Returns 1 or 0 as produced by the worker; the boxed byte from Invoke is unboxed with a cast
    /// to Byte.
    /// </summary>
    public byte GetVRBoundingBoxVisibility()
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return GetVRBoundingBoxVisibilityOnUIThread();
        }

        return (Byte)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                            new GetVRBoundingBoxVisibilityDelegate(GetVRBoundingBoxVisibilityOnUIThread));
    }

    public tagEDPEVROrientationOptions GetVROrientation()
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            return GetVROrientationOnUIThread();
        }

        return (tagEDPEVROrientationOptions)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                            new GetVROrientationDelegate(GetVROrientationOnUIThread));
    }
}
