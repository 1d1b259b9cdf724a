/*
 * Releases the sequence and 3D volume held by MPR and volume-rendering view contexts in the active
 * display protocol, either for all studies or only for one study id, and then re-plugs each
 * emptied context into its own socket. ApplyDiscard3DViews moves the work onto the application
 * dispatcher thread. DiscardViewsForStudy raises Discarding3DViews, collects the matching sockets
 * and splits them by whether their context appears in any stage's display area. Contexts outside
 * display areas are cleared directly; those inside are taken out of each display area holding
 * them, cleared and re-plugged, then added back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs;
using System.Windows.Threading;
using Action = System.Action;

public static class Discard3DViews
{
    public static event Action Discarding3DViews;
    /// <summary>
    /// When called off the UI thread, Invoke blocks the caller until the discard has finished on
    /// the dispatcher, so the call is synchronous either way.
    /// </summary>
    public static void ApplyDiscard3DViews(long id)
    {
        if (Application.Current.Dispatcher.CheckAccess())
        {
            DiscardViewsForStudy(id);
            return;
        }
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
        {
            DiscardViewsForStudy(id);
        });
    }

    private static void DiscardViewsForStudy(long id)
    {
        if (Root.GetRoot() == null)
        {
            return;
        }
        DisplayProtocol aCTIVE_DISPLAY_PROTOCOL = Root.GetRoot().ActiveDisplayProtocol;
        if (aCTIVE_DISPLAY_PROTOCOL == null)
        {
            return;
        }
        // Listeners are notified before any socket is inspected, so they are notified even when no
        // socket matches afterwards.
        EventHelper.RaiseEvent(Discarding3DViews);

        // A socket matches when its context is MPR or VR and implements IContextCommon, and either
        // id is 0 or the context has no sequence, sequence value or study, or that study's Id
        // equals id. For example, with id 7 a context on study 7 or with an empty sequence
        // matches, while one on study 3 is skipped.
        IEnumerable<IViewContextSocket> viewContextSockets =
        from app in aCTIVE_DISPLAY_PROTOCOL.ClinicalApplications
        from socketgroup in app.SocketGroups
        from socket in socketgroup.Sockets
        where (socket.ViewContext != null) && (socket.ViewContext as IContextCommon) != null && (socket.ViewContext is IViewContextMpr || socket.ViewContext as IViewContextVR != null) &&
             (((socket.ViewContext as IContextCommon).Sequence == null || (socket.ViewContext as IContextCommon).Sequence.Value == null ||
               (socket.ViewContext as IContextCommon).Sequence.Value.Study == null || id == 0 || (socket.ViewContext as IContextCommon).Sequence.Value.Study.Id == id))
        select socket;

        // The query is deferred; Count() enumerates it here and the loop below enumerates it
        // again.
        if (viewContextSockets == null || viewContextSockets.Count() == 0)
        {
            return;
        }

        // Lazy query; each Contains call below walks every stage and display area again.
        IEnumerable<IViewContext> viewContextInDA = GetAllDAViewContexts(aCTIVE_DISPLAY_PROTOCOL);

        // fetch the viewcontext sockets for the ViewContexts which are not in the active display protocol DAs
        IEnumerable<IViewContextSocket> viewContextSocketsNotInDADisplayed =
             from sock in viewContextSockets
             where (!viewContextInDA.Contains(sock.ViewContext))
             select sock;

        bool onlyRefStudy = id != 0;

        // A socket whose context sits in several display areas is handled once per such area by
        // DiscardViewsFromStages.
        foreach (IViewContextSocket sock in viewContextSockets)
        {
            if (viewContextSocketsNotInDADisplayed != null && viewContextSocketsNotInDADisplayed.Contains(sock))
            {
                DiscardView(sock, onlyRefStudy);
            }
            else
            {
                DiscardViewsFromStages(sock, aCTIVE_DISPLAY_PROTOCOL, onlyRefStudy);
            }
        }
    }

    private static void DiscardViewsFromStages(IViewContextSocket sock, DisplayProtocol activeDP, bool onlyRefStudy)
    {
        foreach (Stage stage in activeDP.Stages)
        {
            foreach (DisplayArea displayArea in stage.DisplayAreas)
            {
                if (displayArea != null && displayArea.ViewContexts != null && displayArea.ViewContexts.Contains(sock.ViewContext))
                {
                    ClearViewFromDisplayArea(sock, displayArea, onlyRefStudy);
                }
            }
        }
    }

    private static void ClearViewFromDisplayArea(IViewContextSocket sock, DisplayArea displayArea, bool onlyRefStudy)
    {
        if (sock == null || sock.ViewContext == null || displayArea == null || displayArea.ViewContexts == null)
        {
            return;
        }

        IViewContext viewCtx = sock.ViewContext;

        // The flag records whether the context was actually removed, so it is added back only in
        // that case.
        bool tabContentAdded = false;
        if (displayArea != null && displayArea.ViewContexts.Contains(viewCtx))
        {
            displayArea.ViewContexts.Remove(viewCtx);
            tabContentAdded = true;
        }

        // The discard and re-plug happen while the context is absent from this display area.
        DiscardView(sock, onlyRefStudy);

        if (displayArea != null)
        {
            if (tabContentAdded)
            {
                displayArea.ViewContexts.Add(viewCtx);
            }
        }
    }

    private static void DiscardView(IViewContextSocket sock, bool onlyRefStudy)
    {
        if (sock == null || sock.ViewContext == null)
        {
            return;
        }

        IViewContext viewCtx = sock.ViewContext;

        // Clearing happens before Unplug and Plug, so the context is plugged back in without its
        // sequence or volume.
        ClearSequence(viewCtx);

        ViewContextSocketInspector vcsInspector = ViewContextSocketInspector.Create(sock);
        vcsInspector.Unplug();
        vcsInspector.Plug(viewCtx);
    }

    private static void ClearSequence(IViewContext viewContext)
    {
        if (viewContext == null)
        {
            return;
        }
        // The two casts are independent: a context implementing only one of these interfaces still
        // has that property cleared.
        IContextSequence sequenceCtxCommon = viewContext as IContextSequence;
        if (sequenceCtxCommon != null && sequenceCtxCommon.Sequence != null && sequenceCtxCommon.Sequence.Value != null)
        {
            sequenceCtxCommon.Sequence.Value = null;
        }
        IContextCommon contextCommon = viewContext as IContextCommon;
        if (contextCommon != null && contextCommon.Volume3d != null && contextCommon.Volume3d.Value != null)
        {
            contextCommon.Volume3d.Value = null;
        }
    }

    /// <summary>
    /// Returns every MPR or VR context from all display areas of all stages, unfiltered by study; a
    /// context shown in several areas appears more than once.
    /// </summary>
    private static IEnumerable<IViewContext> GetAllDAViewContexts(DisplayProtocol dp)
    {
        IEnumerable<IViewContext> viewContexts =
        from sctx in
        from st in dp.Stages
        from da in st.DisplayAreas
        select da
        from ctx in sctx.ViewContexts
        where (ctx is IViewContextMpr || ctx as IViewContextVR != null)
        select ctx;

        return viewContexts;
    }
}
