/*
 * Native code calls these managed helpers to change the active study's view contexts and stages
 * and to keep sequence registrations in step. Most operations come in pairs. One entry point takes
 * typed arguments and gets onto the WPF UI thread, either through the dispatcher or by calling
 * directly when already there. The object[] overload then does the work on that thread. A stage
 * move runs in this order: AddStageToDisplayProtocol finds the destination protocol,
 * RemoveViewContexts unplugs the stage's contexts there, RestoreSocketsAndViewContexts rebuilds
 * socket groups for them from the source protocol, and then the stage is inserted and its contexts
 * registered with SeqStorage, which UnregisterViewContexts undoes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;

// The managed helpers of the Module1 partial (moved out of Module1.2.cs and Module1.3.cs): they use
// the main library's view contexts, stages and SeqStorage and are called by HrsDragDropHandler, so
// they build in the main library while the native rest of Module1 builds in Native034.
internal unsafe partial class Module1
{
    internal static void ClearManagedViewSequence(Guid viewGuid)
    {
        // Does nothing when the id is not found in the active study or the context holds no
        // sequence; RemoveManagedViewOnUi is the way to run this on the UI thread.
        IViewContext viewContextFromActiveStudy = null;
        if (DisplayProtocolMapper.TryGetViewContextFromActiveStudy(viewGuid, out viewContextFromActiveStudy))
        {
            IContextSequence contextSequence = viewContextFromActiveStudy as IContextSequence;
            if (contextSequence != null)
            {
                ((IReadWriteState<ISequence>)contextSequence.Sequence).Value = null;
                contextSequence.SequenceDescription = "";
            }
        }
    }

    /// <summary>
    /// Returns Guid.Empty unless the id names an MPR or SPR context that is also an
    /// IContextSequence; only then is that context replaced by a new, empty ViewContextSequence at
    /// the same placement.
    /// </summary>
    internal static Guid ConvertToEmpty2DSequence(Guid viewGuid)
    {
        IViewContext result;
        Guid empty;
        IViewContextSequence newViewContext;
        PlacementDescription viewplacementDescription;

        empty = Guid.Empty;
        result = null;
        if (!DisplayProtocolMapper.TryGetViewContextFromActiveStudy(viewGuid, out result))
        {
            return empty;
        }

        // Both type tests must pass, so an MPR or SPR context without a sequence is left
        // unchanged.
        if (result is IContextSequence)
        {
            if (result is IViewContextMpr || result is IViewContextSpr)
            {
                newViewContext = new ViewContextSequence();
                viewplacementDescription = result.PlacementDescription;
                ((IViewContext)newViewContext).PlacementDescription = viewplacementDescription;
                // The returned id is the new context's, taken before the swap in the display area.
                empty = ((IViewContext)newViewContext).Id;
                DisplayArea displayArea = result.DisplayArea;
                // The old context is removed before the new one is added, so the display area
                // never holds both for the same placement.
                displayArea.ViewContexts.Remove(result);
                displayArea.ViewContexts.Add((IViewContext)newViewContext);
            }
        }

        return empty;
    }

    internal static Guid ConvertToEmpty2DSequenceOnUi(Guid viewGuid)
    {
        // Invoke blocks until ConvertToEmpty2DSequence has run on the UI thread and returns its
        // boxed result, which is unboxed here.
        return (Guid)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ConvertToEmpty2DSequencesDelegate(ConvertToEmpty2DSequence), viewGuid);
    }

    internal static void RemoveManagedViewOnUi(Guid viewGuid)
    {
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new RemoveManagedViewDelegate(ClearManagedViewSequence), viewGuid);
    }

    internal static Guid GetDropTargetId(IHrsDropTarget target)
    {
        return target.Id;
    }

    /// <summary>
    /// The bool goes back to native callers as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNotSequenceViewContext(Guid guid)
    {
        // Returns true when the id is found and its context is a ViewContextSequence, and also
        // when the id is not found at all; it returns false only for a found context of another
        // type.
        IViewContext viewContext = null;
        if (DisplayProtocolMapper.GetViewContextFromActiveStudy2(guid, out viewContext))
        {
            return viewContext is ViewContextSequence;
        }

        return true;
    }

    /// <summary>
    /// args[0] is the display protocol and args[1] the stage id; the first stage with that id is
    /// returned, or null when the protocol is null or no stage matches.
    /// </summary>
    internal static Valvaren.Hrs.PresentationModel.Stage FindStage(object[] args)
    {
        Valvaren.Hrs.PresentationModel.DisplayProtocol displayProtocol =
            (Valvaren.Hrs.PresentationModel.DisplayProtocol)args[0];
        Guid stageId = (Guid)args[1];

        if (displayProtocol == null)
            return null;

        foreach (Valvaren.Hrs.PresentationModel.Stage stage in displayProtocol.Stages)
        {
            if (stage.Id == stageId)
            {
                return stage;
            }
        }
        return null;
    }

    internal static void ApplyDefaultLut(
        CValvaRenLayoutAndDDropTool* e,
        Valvaren.Hrs.PresentationModel.Stage stage
    )
    {
        object[] args = new object[] { stage };

        // Synchronous mode makes the caller wait until the command has run on the application
        // thread.
        Valvaren.Hrs.CliUtils.ApplicationThread.Execute(
            Valvaren.Hrs.CliUtils.ApplicationThread.InvocationMode.Synchronous,
            System.Windows.Threading.DispatcherPriority.Normal,
            new Valvaren.Hrs.CliUtils.ApplicationThread.FunctionInvoke(ApplyDefaultLut),
            args
        );
    }

    internal static void ApplyDefaultLut(object[] args)
    {
        Valvaren.Hrs.PresentationModel.Stage stage = (Valvaren.Hrs.PresentationModel.Stage)args[0];

        // The command runs once, with the stage's whole view context collection as its parameter.
        Valvaren.Hrs.Input.CommandRouterInteropProvider.CommandRouterInterop.ExecuteCommand(
            Valvaren.Hrs.Input.ManagedWindowLevelCommands.ApplyDefaultLutToViewContexts,
            stage.ViewContexts
        );
    }

    /// <summary>
    /// Runs the lookup on the application thread and waits for it; the result is null when the id
    /// is not in the active study.
    /// </summary>
    internal static Valvaren.Hrs.PresentationModel.IViewContext GetViewContext(Guid viewContextId)
    {
        object[] args = new object[] { viewContextId };
        return (Valvaren.Hrs.PresentationModel.IViewContext)
            Valvaren.Hrs.CliUtils.ApplicationThread.Execute(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Valvaren.Hrs.CliUtils.ApplicationThread.FunctionInvokeReturn(GetViewContext),
                args
            );
    }

    internal static object GetViewContext(object[] args)
    {
        Valvaren.Hrs.PresentationModel.IViewContext viewContext = null;

        Guid viewContextId = (Guid)args[0];

        if (
            Valvaren.Hrs.PresentationModel.DisplayProtocolMapper.TryGetViewContextFromActiveStudy(
                viewContextId,
                out viewContext
            )
        )
        {
            return viewContext;
        }
        return null;
    }

    internal static void AddStageToDisplayProtocol(
        CValvaRenLayoutAndDDropTool* e,
        Guid displayProtocolId,
        Valvaren.Hrs.PresentationModel.Stage stage,
        uint stagePosition
    )
    {
        object[] args = new object[] { displayProtocolId, stage, (int)stagePosition };

        // Already on the UI thread the work runs directly; otherwise Invoke blocks the calling
        // thread until the UI thread has finished it.
        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
        {
            AddStageToDisplayProtocol(args);
        }
        else
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new AddStageToDisplayProtocolDelegate(
                    AddStageToDisplayProtocol
                ),
                args
            );
        }
    }

    internal static void AddStageToDisplayProtocol(object[] args)
    {
        Guid displayProtocolId = (Guid)args[0];
        Valvaren.Hrs.PresentationModel.Stage stage = (Valvaren.Hrs.PresentationModel.Stage)args[1];
        int position = (int)args[2];

        if (stage != null)
        {
            // Taken before the stage's Parent is reassigned below, so it names the protocol the
            // stage comes from.
            var rootDisplayProtocol = stage.DisplayProtocol;
            Valvaren.Hrs.PresentationModel.DisplayProtocol destinationDP = null;
            // The first study context whose protocol has the id is used; when none matches,
            // nothing changes and nothing is registered.
            foreach (
                var studyContext in Valvaren.Hrs.PresentationModel.Root
                    .GetRoot()
                    .StudyContexts
            )
            {
                var displayProtocol = studyContext.DisplayProtocol;
                if (displayProtocol != null && displayProtocol.Id == displayProtocolId)
                {
                    destinationDP = displayProtocol;
                    break;
                }
            }
            if (destinationDP != null)
            {
                // Unplugging in the destination first keeps a moved context from sitting in two
                // sockets once RestoreSocketsAndViewContexts plugs it into new groups.
                RemoveViewContexts(destinationDP, stage.ViewContexts);
                RestoreSocketsAndViewContexts(
                    rootDisplayProtocol,
                    destinationDP,
                    stage.ViewContexts
                );

                // The stage is only attached and inserted after its sockets are rebuilt; position
                // must be a valid index into the destination's Stages.
                stage.Parent = destinationDP;
                destinationDP.Stages.Insert(position, stage);

                foreach (var viewContext in stage.ViewContexts)
                {
                    var viewContextId = viewContext.Id;
                    // Each context of the inserted stage is registered with SeqStorage;
                    // UnregisterViewContexts removes the same ids.
                    Valvaren.Hrs.DisplayProtocolSynchronizer.SeqStorage.Get()
                        .Register(viewContextId);
                }
            }
        }
    }

    /// <summary>
    /// Walks every socket of every socket group of dp's clinical applications and unplugs each
    /// socket whose context matches one of the given contexts by Id.
    /// </summary>
    internal static void RemoveViewContexts(
        Valvaren.Hrs.PresentationModel.DisplayProtocol dp,
        IEnumerable<Valvaren.Hrs.PresentationModel.IViewContext> viewContexts
    )
    {
        foreach (var clinicalApplication in dp.ClinicalApplications)
        {
            foreach (var socketGroup in clinicalApplication.SocketGroups)
            {
                foreach (var socket in socketGroup.Sockets)
                {
                    if (socket.ViewContext != null)
                    {
                        foreach (var viewContext in viewContexts)
                        {
                            // Only sockets that hold a context are compared, so empty sockets are
                            // skipped.
                            var viewContextId = socket.ViewContext.Id;
                            if (viewContext.Id == viewContextId)
                            {
                                var socketInspector =
                                    Valvaren.Hrs.ViewContextSocketInspector.Create(socket);
                                socketInspector.Unplug();
                                // Go on if the socket which content is removed does not belong to linked views
                                if (
                                    !dp.LinkedViews.Value.LinkedViews.Contains(
                                        socket.ViewContext
                                    )
                                )
                                {
                                    // Each socket is matched against at most one context; both
                                    // branches leave the inner loop after the first match.
                                    break;
                                }
                                var linkedViews = dp.LinkedViews.Value;
                                // LinkedViews is replaced by the new value that RemoveSocketGroup
                                // returns, which drops the socket's whole group from the linked
                                // views.
                                dp.LinkedViews.Value = linkedViews.RemoveSocketGroup(
                                    socketGroup
                                );

                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    internal static void RestoreSocketsAndViewContexts(
        Valvaren.Hrs.PresentationModel.DisplayProtocol fromDp,
        Valvaren.Hrs.PresentationModel.DisplayProtocol toDp,
        IEnumerable<Valvaren.Hrs.PresentationModel.IViewContext> viewContexts
    )
    {
        // Each source clinical application is paired with the first destination application of
        // exactly the same runtime type; one with no such partner is skipped.
        foreach (var fromClinicalApplication in fromDp.ClinicalApplications)
        {
            Valvaren.Hrs.PresentationModel.IClinicalLogic toClinicalApplication = null;
            foreach (var clinicalApplication in toDp.ClinicalApplications)
            {
                if (
                    fromClinicalApplication.GetType() == clinicalApplication.GetType()
                )
                {
                    toClinicalApplication = clinicalApplication;
                    break;
                }
            }
            if (toClinicalApplication == null)
                continue;

            foreach (var fromSocketGroup in fromClinicalApplication.SocketGroups)
            {
                Valvaren.Hrs.PresentationModel.IViewContextSocketGroup targetsocketgroup = null;
                bool folderLinked = false;
                // The view types of all the source group's sockets, kept in order, so a new group
                // gets the same shape.
                List<Valvaren.Hrs.PresentationModel.ViewType> views =
                    new List<Valvaren.Hrs.PresentationModel.ViewType>();
                foreach (
                    var socket in fromSocketGroup.Sockets
                )
                {
                    views.Add(socket.ViewType);
                }

                // Example: source sockets of types A, B, A where the third holds a moved context.
                // A new group of types A, B, A is created, and the context goes into the first
                // empty A socket of that group, which is its first socket.
                foreach (var socket in fromSocketGroup.Sockets)
                {
                    var viewType = socket.ViewType;
                    var socketInspector = Valvaren.Hrs.ViewContextSocketInspector.Create(socket);
                    foreach (var viewContext in viewContexts)
                    {
                        if (socketInspector.ContainsViewContext(viewContext))
                        {
                            // create a new socketgroup using the same view types except doesn't contains the view context
                            if (targetsocketgroup == null)
                                targetsocketgroup =
                                    ((Valvaren.Hrs.PresentationModel.ISocketGroupFactory)toClinicalApplication).CreateSocketGroup(views);


                            // Becomes true, and stays true, once any moved context of this group
                            // was in the source protocol's linked views.
                            folderLinked |=
                                fromDp.LinkedViews.Value.LinkedViews.Contains(viewContext)
                                    ? true
                                    : folderLinked;

                            // unplug the view
                            socketInspector.Unplug();

                            // When the factory returns no group, the context stays unplugged.
                            if (targetsocketgroup == null)
                                break;

                            //replug the view
                            foreach (
                                var targetsocket in targetsocketgroup.GetSockets(viewType)
                            )
                            {
                                // The context goes into the first empty socket of the new group
                                // with the same view type; if there is none it stays unplugged.
                                if (targetsocket.ViewContext != null)
                                    continue;
                                var targetinspector = Valvaren.Hrs.ViewContextSocketInspector.Create(
                                    targetsocket
                                );
                                targetinspector.Plug(viewContext);
                                break;
                            }
                            // Each source socket handles at most one moved context.
                            break;
                        }
                    }
                }
                // The new group joins the destination's linked views only when it exists and at
                // least one of its contexts was linked in the source.
                if (folderLinked == true && targetsocketgroup != null)
                {
                    var linkedViews = toDp.LinkedViews.Value;
                    toDp.LinkedViews.Value = linkedViews.AddSocketGroup(targetsocketgroup);
                }
            }
        }
    }

    internal static void UnregisterViewContexts(
        CValvaRenLayoutAndDDropTool* e,
        Valvaren.Hrs.PresentationModel.Stage stage
    )
    {
        object[] args = new object[] { stage };

        // Same dispatch as AddStageToDisplayProtocol: run directly on the UI thread, or block
        // until the dispatcher has run it there.
        if (System.Windows.Application.Current.Dispatcher.CheckAccess())
        {
            UnregisterViewContexts(args);
        }
        else
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new UnregisterViewContextsDelegate(UnregisterViewContexts),
                args
            );
        }
    }

    internal static void UnregisterViewContexts(object[] args)
    {
        Valvaren.Hrs.PresentationModel.Stage stage = (Valvaren.Hrs.PresentationModel.Stage)args[0];
        // A null stage is ignored; otherwise every one of its contexts is unregistered by id.
        if (stage != null)
        {
            foreach (var viewContext in stage.ViewContexts)
            {
                var viewContextId = viewContext.Id;
                Valvaren.Hrs.DisplayProtocolSynchronizer.SeqStorage.Get().Unregister(viewContextId);
            }
        }
    }
}
