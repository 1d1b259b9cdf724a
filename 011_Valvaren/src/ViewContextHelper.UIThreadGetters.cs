using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Valvaren.Hrs;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;

/// <summary>
/// The getters' halves that run on the UI thread. The boxed arguments are the caller's out values
/// (C++/CLI writes through the box): each is written in place, and only when a value is found.
/// </summary>
internal partial class ViewContextHelper
{
    /// <summary>Looks the MPR context up again; isGroup (a boxed bool) tells whether it shares a socket group with other views.</summary>
    ViewContextMpr GetMPRViewContextWithGroupOnUIThread(ValueType isGroup)
    {
        ViewContextMpr viewContextMPR = GetMPRViewContextOnUIThread();
        if (viewContextMPR != null)
        {
            Unsafe.Unbox<bool>(isGroup) = IsInSocketGroup(viewContextMPR);
        }
        return viewContextMPR;
    }

    ViewContextVR GetVRViewContextWithGroupOnUIThread(ValueType isGroup)
    {
        ViewContextVR viewContextVR = GetVRViewContextOnUIThread();
        if (viewContextVR != null)
        {
            Unsafe.Unbox<bool>(isGroup) = IsInSocketGroup(viewContextVR);
        }
        return viewContextVR;
    }

    /// <summary>MPR first, then SPR, as the setters; mode is a boxed ProjectionMode.</summary>
    bool TryGetProjectionOnUIThread(Enum mode)
    {
        IContextSpr viewContext = (IContextSpr)_viewContextMpr ?? _viewContextSpr;
        if (viewContext == null)
        {
            return false;
        }
        Unsafe.Unbox<ProjectionMode>(mode) = viewContext.ProjectionMode.Value;
        return true;
    }

    /// <summary>MPR first, then SPR; thickness is a boxed double, in mm.</summary>
    bool TryGetSlabThicknessOnUIThread(ValueType thickness)
    {
        IContextSpr viewContext = (IContextSpr)_viewContextMpr ?? _viewContextSpr;
        if (viewContext == null)
        {
            return false;
        }
        Unsafe.Unbox<double>(thickness) = viewContext.SlabThicknessMm.Value;
        return true;
    }

    bool TryGetSlabAndProjectionOnUIThread(ValueType slabThickness, Enum mode)
    {
        return TryGetSlabThicknessOnUIThread(slabThickness) && TryGetProjectionOnUIThread(mode);
    }

    /// <summary>The id of the study whose sequence the view shows; studyId is a boxed long.</summary>
    bool TryGetStudyIdOnUIThread(ValueType studyId)
    {
        IViewContext viewContext;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(_id, out viewContext);
        var contextCommon = viewContext as IContextCommon;
        if (contextCommon == null || contextCommon.Sequence == null || contextCommon.Sequence.Value == null
            || contextCommon.Sequence.Value.Study == null)
        {
            return false;
        }
        Unsafe.Unbox<long>(studyId) = contextCommon.Sequence.Value.Study.Id;
        return true;
    }

    /// <summary>True when a socket group of the view's display protocol holds this view and another one.</summary>
    static bool IsInSocketGroup(IViewContext viewContext)
    {
        var displayProtocol = viewContext?.DisplayArea?.Stage?.DisplayProtocol;
        if (displayProtocol == null)
        {
            return false;
        }
        return displayProtocol.ClinicalApplications.SelectMany(clinicalApp => clinicalApp.SocketGroups).Any(socketGroup =>
            socketGroup.Sockets.Any(socket => ViewContextSocketInspector.Create(socket).ContainsViewContext(viewContext))
            && socketGroup.Sockets.SelectMany(socket => ViewContextSocketInspector.Create(socket).GetViewContexts()).Any(context => context != viewContext));
    }
}
