/*
 * Reorganizes display protocols: it merges the socket groups of one clinical application type from
 * a source protocol into a target protocol, removes view contexts by id, cuts a protocol down to
 * one stage, and checks whether the active protocol has a socket group spread over more than one
 * stage. Each removal helper and the stage check pack their arguments into an object array and
 * pass an overload taking object[] to ApplicationThread.Execute, so the real work runs through
 * that dispatcher. The merge method calls no dispatcher and works on whatever thread calls it. It
 * first unplugs destination groups that are replaced or whose contexts are moving, then rebuilds
 * each incoming group through the destination application's factory and plugs its view contexts
 * back in.
 */
using Valvaren.Hrs.PresentationModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using Valvaren.Hrs.CliUtils;
using System.Windows.Threading;

namespace Valvaren.Hrs.GeneralAdministrationNS
{
    partial class GeneralAdministration
    {
        /// <summary>
        /// Merges the given socket groups into every clinical application of dp whose runtime type
        /// is exactly mergeClinicalLogicType; subclasses of that type are not matched. fromDp is
        /// only read, for its matching applications' group ids and its linked views. viewContexts
        /// holds context ids; a destination group absent from fromDp is emptied when any of its
        /// sockets shows one of them.
        /// </summary>
        internal static void MergeClinicalLogicIntoDpOnSingleStage(DisplayProtocol fromDp, DisplayProtocol dp, Type mergeClinicalLogicType,
                                                                  Collection<IViewContextSocketGroup> socketGroups, List<Guid> viewContexts)
        {
            using (var clinicalApplication = fromDp.ClinicalApplications.GetEnumerator())
            {
                while (clinicalApplication.MoveNext())
                {
                    var dst = clinicalApplication.Current;
                    var ca = dp.GetClinicalApplication(dst.Id);
                }
            }


            using (var clinicalApplication = dp.ClinicalApplications.GetEnumerator())
            {
                while (clinicalApplication.MoveNext())
                {
                    var ca = clinicalApplication.Current;
                    // Exact type comparison, so a second application of the same type in dp runs
                    // the whole clearing and rebuilding pass again.
                    if (ca.GetType() == mergeClinicalLogicType)
                    {
                        // Clearing pass: each destination group is emptied by either rule below
                        // before the rebuild loop runs, so the old copies are unplugged before new
                        // groups are created.
                        using (var dstSocketGroup = ca.SocketGroups.GetEnumerator())
                        {
                            while (dstSocketGroup.MoveNext())
                            {
                                var dsg = dstSocketGroup.Current;

                                // Unplug the socket group when it is also being merged in
                                using (var socketGroup = socketGroups.GetEnumerator())
                                {
                                    while (socketGroup.MoveNext())
                                    {
                                        var sg = socketGroup.Current;
                                        // Groups are matched by Id only. The first match empties
                                        // every socket of the destination group, and break stops
                                        // the search because one match is enough.
                                        if (sg.Id == dsg.Id)
                                        {
                                            using (var socket = dsg.Sockets.GetEnumerator())
                                            {
                                                while (socket.MoveNext())
                                                {
                                                    ViewContextSocketInspector.Create(socket.Current).Unplug();
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }

                                // Unplug the socket group when it is absent from the source DP and shows one of the given view contexts
                                using (var activeClinicalApplication = fromDp.ClinicalApplications.GetEnumerator())
                                {
                                    // This check runs once for each application in fromDp of the
                                    // merge type. With several such applications, the same group
                                    // can be tested and unplugged more than once.
                                    while (activeClinicalApplication.MoveNext())
                                    {
                                        var nca = activeClinicalApplication.Current;
                                        if (nca.GetType() == mergeClinicalLogicType)
                                        {
                                            var foundSG = false;

                                            using (var activeSocketGroup = nca.SocketGroups.GetEnumerator())
                                            {
                                                while (activeSocketGroup.MoveNext())
                                                {
                                                    var asg = activeSocketGroup.Current;
                                                    if (dsg.Id == asg.Id)
                                                    {
                                                        foundSG = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            // Reached only when the destination group's Id is
                                            // missing from this source application, meaning the
                                            // group exists only in dp.
                                            if (!foundSG)
                                            {
                                                var foundViewContext = false;

                                                using (var dstSocket = dsg.Sockets.GetEnumerator())
                                                {
                                                    while (dstSocket.MoveNext())
                                                    {
                                                        var viewContext = dstSocket.Current.ViewContext;
                                                        // Sockets without a view context are skipped. One
                                                        // socket whose context id is in viewContexts is
                                                        // enough to unplug the whole group.
                                                        if (viewContext != null && viewContexts.Contains(viewContext.Id))
                                                        {
                                                            foundViewContext = true;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (foundViewContext)
                                                {
                                                    using (var socket = dsg.Sockets.GetEnumerator())
                                                    {
                                                        while (socket.MoveNext())
                                                        {
                                                            ViewContextSocketInspector.Create(socket.Current).Unplug();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Move every socket that has a view context into a newly created socket group,
                        // and link that group when one of its view contexts was linked in the source DP

                        using (var dstSocketGroup = socketGroups.GetEnumerator())
                        {
                            // Rebuild pass: each incoming group becomes at most one new group in
                            // ca, and its view contexts move from the incoming sockets into it.
                            while (dstSocketGroup.MoveNext())
                            {
                                var sgg = dstSocketGroup.Current;
                                IViewContextSocketGroup ssg = null;
                                var wasActiveSocketGroup = false;
                                // The view types of all sockets are collected, empty ones included
                                // and in socket order, so the new group gets the same layout of
                                // socket types. For example, sockets Axial(A), Coronal(empty),
                                // Sagittal(B) give [Axial, Coronal, Sagittal]. A lands in the new
                                // Axial socket, B in the Sagittal one, and Coronal stays empty.
                                var viewTypes = new List<ViewType>();
                                using (var sgs = sgg.Sockets.GetEnumerator())
                                {
                                    while (sgs.MoveNext())
                                    {
                                        viewTypes.Add(sgs.Current.ViewType);
                                    }
                                }
                                using (var sgs = sgg.Sockets.GetEnumerator())
                                {
                                    while (sgs.MoveNext())  // for each socket in the socket group
                                    {
                                        var sg = sgs.Current;
                                        var vc = sg.ViewContext;
                                        if (vc != null)
                                        {
                                            // The new group is created lazily, at the first socket
                                            // that carries a context. A group with no contexts
                                            // creates nothing, so ssg stays null and nothing is
                                            // linked. The cast throws InvalidCastException if ca
                                            // does not implement ISocketGroupFactory.
                                            if (ssg == null)
                                            {
                                                ssg = ((ISocketGroupFactory)ca).CreateSocketGroup(viewTypes);
                                            }
                                            // Linking is decided by the source protocol's linked
                                            // views. One linked context in the group is enough to
                                            // link the whole new group.
                                            if (fromDp.LinkedViews.Value.LinkedViews.Contains(vc))
                                            {
                                                wasActiveSocketGroup = true;
                                            }

                                            var viewType = sg.ViewType;
                                            // The view type is read before unplugging, and the
                                            // context was captured in vc, so both stay available
                                            // for plugging into the new group.
                                            ViewContextSocketInspector.Create(sg).Unplug();

                                            // If the factory returned null, the context has
                                            // already been unplugged above and is not plugged
                                            // anywhere.
                                            if (ssg != null)
                                            {
                                                // Only the first empty socket of this view type in the new
                                                // group receives the context. If the group has no free
                                                // socket of that type, the context stays unplugged.
                                                using (var socket = ssg.GetSockets(viewType).GetEnumerator())
                                                {
                                                    while (socket.MoveNext())
                                                    {
                                                        if (socket.Current.ViewContext == null)
                                                        {
                                                            ViewContextSocketInspector.Create(socket.Current).Plug(vc);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // AddSocketGroup's result is written back into
                                // dp.LinkedViews.Value rather than the current value being changed
                                // in place, so the assignment is what makes the link take effect.
                                if (wasActiveSocketGroup && ssg != null)
                                {
                                    var lvs = dp.LinkedViews.Value;
                                    dp.LinkedViews.Value = lvs.AddSocketGroup(ssg);
                                }
                            }
                        }
                    }
                }
            }
        }


        #region Utility Functions for Functions Above

        /// <summary>
        /// Linear search by Id over the protocol's stages. It returns the first match, or null when
        /// no stage has that Id.
        /// </summary>
        internal static Stage GetStage(DisplayProtocol dp, Guid stageId)
        {
            using (IEnumerator<Stage> enumerator = dp.Stages.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Stage current = enumerator.Current;
                    if (current.Id == stageId)
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Packs the protocol and ids into an object array and runs the object[] overload
        /// synchronously at Normal priority through ApplicationThread. The order of the array items
        /// must match the casts in that overload.
        /// </summary>
        internal static void InternalRemoveViewContexts(DisplayProtocol originalDP, Collection<Guid> viewContextIds)
        {
            var args = new object[2];
            args[0] = originalDP;
            args[1] = viewContextIds;
            var deDel = new ApplicationThread.FunctionInvoke(InternalRemoveViewContexts);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal,
                                      deDel, args);
        }

        /// <summary>
        /// For each id, searches stage by stage and display area by display area, and removes only
        /// the first view context with that id. The found flag stops the outer loops once it has
        /// been removed. An id that matches nothing is ignored. An id listed twice removes a second
        /// matching context if one exists.
        /// </summary>
        internal static void InternalRemoveViewContexts(object[] args)
        {
            var originalDP = (DisplayProtocol)args[0];
            var viewContextIds = (Collection<Guid>)args[1];
            using (IEnumerator<Guid> enumerator = viewContextIds.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    var found = false;
                    using (var enumerator2 = originalDP.Stages.GetEnumerator())
                    {
                        while (!found && enumerator2.MoveNext())
                        {
                            using (var enumerator3 = enumerator2.Current.DisplayAreas.GetEnumerator())
                            {
                                while (!found && enumerator3.MoveNext())
                                {
                                    var displayAreaCollections = enumerator3.Current;
                                    using (var enumerator4 = displayAreaCollections.ViewContexts.GetEnumerator())
                                    {
                                        while (enumerator4.MoveNext())
                                        {
                                            var context = enumerator4.Current;
                                            if (context.Id == current)
                                            {
                                                // The break right after Remove stops the enumerator
                                                // from being advanced over the collection it has
                                                // just changed.
                                                displayAreaCollections.ViewContexts.Remove(context);
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the object[] overload synchronously at Normal priority through ApplicationThread.
        /// The Guid is boxed into the array and unboxed there.
        /// </summary>
        internal static void InternalRemoveSingleStage(DisplayProtocol originalDP, Guid exceptStageId)
        {
            var args = new object[2];
            args[0] = originalDP;
            args[1] = exceptStageId;
            var funceDel = new ApplicationThread.FunctionInvoke(InternalRemoveSingleStage);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal,
                                      funceDel, args);
        }

        /// <summary>
        /// Keeps only the stage whose Id equals the given id. It is looked up before Clear so the
        /// reference survives the clearing and can be added back as the only stage.
        /// </summary>
        internal static void InternalRemoveSingleStage(object[] args)
        {
            var dp = (DisplayProtocol)args[0];
            var stageId = (Guid)args[1];
            var stage = GetStage(dp, stageId);
            dp.Stages.Clear();
            dp.Stages.Add(stage);
        }

        /// <summary>
        /// Runs the object[] overload through ApplicationThread with a null argument array, which
        /// that overload never reads, and unboxes the returned object as bool.
        /// </summary>
        internal static bool IsMultipleStagesDisplayProtocolLoaded()
        {
            var deDel = new ApplicationThread.FunctionInvokeReturn(IsMultipleStagesDisplayProtocolLoaded);
            var invokeReturn = ApplicationThread.Execute(DispatcherPriority.Normal, deDel, (object[])null);

            return (bool)invokeReturn;
        }

        /// <summary>
        /// Reports true as soon as one socket group holds view contexts on two different stages.
        /// Example: sockets whose contexts sit on stages S1, S1, S2 return true at the third
        /// socket. Sockets in different groups are never compared with each other. It returns false
        /// when there is no active protocol.
        /// </summary>
        internal static object IsMultipleStagesDisplayProtocolLoaded(object[] args)
        {
            var dp = Root.GetRoot().ActiveDisplayProtocol;
            if ((dp != null))
            {
                // The foreach casts each clinical application to IClinicalLogic and throws
                // InvalidCastException if one does not implement it.
                foreach (IClinicalLogic logic in dp.ClinicalApplications)
                {
                    foreach (var group in logic.SocketGroups)
                    {
                        // Holds the stage id of the last socket seen in this group with a context,
                        // display area and stage all present. It starts as Guid.Empty for every
                        // group, and while it is still Guid.Empty no comparison is made.
                        Guid empty = Guid.Empty;
                        for (var i = 0; i < group.Sockets.Count; i++)
                        {
                            var viewContext = group.Sockets[i].ViewContext;
                            // Sockets whose context, display area or stage is null are skipped and
                            // do not change the stored stage id.
                            if ((viewContext != null) && (viewContext.DisplayArea != null) && (viewContext.DisplayArea.Stage != null))
                            {
                                var id = viewContext.DisplayArea.Stage.Id;
                                if ((empty != Guid.Empty) && (empty != id))
                                {
                                    return true;
                                }
                                empty = id;
                            }
                        }
                    }
                }
            }
            return false;
        }


        #endregion
    }
}
