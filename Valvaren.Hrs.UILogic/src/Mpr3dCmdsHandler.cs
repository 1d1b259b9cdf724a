/*
 * Binds the MPR and 3D viewport commands to a global command target and carries them out on the
 * parameter's view context, or on the active or focused view when no context is passed.
 * Orientation and VR commands go through SwitchToManagedViewport. It either reuses the socket of
 * the wanted view type in the view's existing socket group or builds a new group, then swaps the
 * new context into the same display-area slot. Range, display-original, crosshair,
 * save-derived-series, VR toggle and projection handlers each act on one context. Two generic menu
 * commands pass an object array of view context and command Guid, dispatched through a static
 * table of can-execute/execute pairs filled by the constructor. The static fields (that table, the
 * shared progress presenter and the MPR context whose property events are watched) are shared by
 * every instance, so the constructor must run only once: a second run throws on the duplicate
 * table keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using log4net;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Services.Implementation;
using Valvaren.Hrs.Services.SaveDerivedSeries;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Holds no instance state: every handler is static, and constructing the class only wires
    /// those handlers into command routing and the active-view event.
    /// </summary>
    public class Mpr3dCmdsHandler
    {
        /// <summary>
        /// Class command bindings on the GlobalTarget type apply to every instance of that type.
        /// Register3DMPRMenuCommands uses Dictionary.Add on a static table, so constructing a
        /// second handler throws ArgumentException.
        /// </summary>
        public Mpr3dCmdsHandler()
        {
            // The false flag means the switch first tries to reuse the socket of the wanted view
            // type in the group that already holds the view, and builds a new group only when none
            // holds it.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(Valvaren.Hrs.Input.MprCommands.AxialView, ViewTypes.MprAxial, false));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(Valvaren.Hrs.Input.MprCommands.CoronalView, ViewTypes.MprCoronal, false));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(Valvaren.Hrs.Input.MprCommands.SagittalView, ViewTypes.MprSagittal, false));

            // The NewGroup variants pass true, which skips the search for an existing group and
            // always builds a fresh socket group for the view.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(Valvaren.Hrs.Input.MprCommands.AxialNewGroup, ViewTypes.MprAxial, true));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(Valvaren.Hrs.Input.MprCommands.CoronalNewGroup, ViewTypes.MprCoronal, true));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(Valvaren.Hrs.Input.MprCommands.SagittalNewGroup, ViewTypes.MprSagittal, true));

            // SVR and MIP map onto the colour and MIP volume-rendering view types and go through
            // the same socket-group switch as the MPR orientations.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(VRCommands.SVR, ViewTypes.VRColor, false));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(VRCommands.MIP, ViewTypes.VRMIP, false));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(VRCommands.SVRNewGroup, ViewTypes.VRColor, true));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, ExecuteOrientationBinding(VRCommands.MIPNewGroup, ViewTypes.VRMIP, true));

            // Start and End record the anchored image index into the view's IMprRange, Clear
            // resets it, and the MprRange entry point itself only reports whether range marking is
            // possible.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.MprRange, ExecuteMprRange, CanExecuteMprRange));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.StartMprRange, ExecuteStartMprRange, CanExecuteStartMprRange));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.EndMprRange, ExecuteEndMprRange, CanExecuteEndMprRange));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.ClearMprRange, ExecuteClearMprRange, CanExecuteClearMprRange));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.ResetMpr, ExecuteResetMpr, CanExecuteResetMpr));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.DisplayOriginalSeries, ExecuteDisplayOriginal, CanExecuteDisplayOriginal));
            // This binding, and the cancel, error, progress-window bindings below, have no
            // can-execute handler, so WPF treats each of them as always executable once an
            // Executed handler exists.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.DisplayOriginalSeriesGroup, ExecuteDisplayOriginalSeriesGroup));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.CancelMpr, ExecuteCancelMpr));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.ToggleCrosshairLength, ExecuteToggleCrosshairLength, CanExecuteToggleCrosshairLength));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.ShowSaveDerivedImageError, ExecuteShowSaveDerivedImageError));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.SaveDerivedSeries, ExecuteSaveDerivedSeries, CanExecuteSaveDerivedSeries));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.ShowDeriveSeriesProgressWindow, ExecuteShowDeriveSeriesProgressWindow));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.CloseDeriveSeriesProgressWindow, ExecuteCloseDeriveSeriesProgressWindow));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.ShowSaveDerivedSeriesStatus, ExecuteShowSaveDerivedSeriesStatusWindow, CanExecuteShowSaveDerivedSeriesStatus));

            // Both volume-rendering toggles share CanExecute3d, which only checks that the target
            // view can do MPR; the execute handlers then ignore views that are not IViewContextVR.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(VRCommands.ToggleVolumeBoundsVisibility, ExecuteToggleVolumeBoundsVisibility, CanExecute3d));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(VRCommands.ToggleTableVisibility, ExecuteToggleTableVisibility, CanExecute3d));

            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, new CommandBinding(Valvaren.Hrs.Input.MprCommands.CycleIntensityProjection, ExecuteCycleIntensityProjection, CanExecuteCycleIntensityProjection));

            // These two commands carry an object array of a view context and a command Guid and
            // look the Guid up in _bindings3DMPRMenu. Until the registration call just below fills
            // the table, every lookup fails and validation reports false.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, Validate3DMPRBinding(Valvaren.Hrs.Input.MprCommands.Validate3DMPRCommand));
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget, Execute3DMPRMenuCommand(Valvaren.Hrs.Input.MprCommands.Execute3DMPRCommand));
            Register3DMPRMenuCommands();

            // The handler is static and no unsubscription appears here, so the subscription lasts
            // for the life of the event source.
            ActiveViewProvider.ActiveViewChanged += HandleActiveViewChange;
        }

        /// <summary>
        /// Builds a binding whose two lambdas capture viewType and newGroup, so one helper serves
        /// all ten orientation and VR commands. A parameter that is not an IViewContext becomes
        /// null, and the called helpers then fall back to the active view.
        /// </summary>
        internal static CommandBinding ExecuteOrientationBinding(ICommand command, ViewType viewType, bool newGroup)
        {
            return new CommandBinding(command
                , (s, e) =>
                {
                    e.Handled = true;
                    SwitchToManagedViewport(e.Parameter as IViewContext, viewType, newGroup);
                }
                , (s, e) =>
                {
                    e.CanExecute = CanSwitchToManagedViewport(e.Parameter as IViewContext, viewType, newGroup);
                    e.Handled = true;
                });
        }

        /// <summary>
        /// Swaps a viewport to a managed MPR or VR view of socketViewType. It resolves the source
        /// view, finds or creates the target context in the clinical app's socket groups, copies
        /// the LUT and layout slot, restores selection and finally applies background air
        /// suppression to the new context. It returns silently when no view is available but throws
        /// when the clinical app or a valid socket is missing.
        /// </summary>
        private static void SwitchToManagedViewport(IViewContext viewContext, ViewType socketViewType, bool newGroup)
        {
            // A null or non-view parameter falls back to the active view; if there is still no
            // view, nothing changes and no exception is raised.
            if (viewContext == null)
            {
                viewContext = ActiveViewProvider.ActiveViewContext;
            }
            if (viewContext == null)
            {
                return;
            }

            // Coordination is broken before any socket group or display area is touched, so that
            // the following swap runs after that call.
            UIHelpers.BreakHrsCoordination();

            IClinicalLogic mprCL = null;
            // TryGetClinicalApp can leave mprCL null; every later step needs the app's socket
            // groups and policies, so a missing app is turned into an exception rather than a
            // silent return.
            ClinicalAppProvider.TryGetClinicalApp("MprCompare", out mprCL);
            if (mprCL == null)
            {
                throw new InvalidOperationException("Could not get the Clinical App.");
            }
            IViewContext newViewContext = null;

            // A series-group viewport is never inside a socket group, so it is forced down the
            // new-group path even when the caller asked for reuse.
            if (viewContext is IViewContextSequence)
            {
                newGroup = true;
            }
            if (!newGroup)
            {
                // The group is the one whose sockets already hold this exact view context;
                // GetViewByType then returns the context in that group's socket of the wanted
                // type, plugging a fresh one if the socket is empty.
                var socketGroup = mprCL.SocketGroups.FirstOrDefault(sg => sg.Sockets.Any(s => s.ViewContext == viewContext));
                if (socketGroup != null)
                {
                    newViewContext = GetViewByType(socketGroup, socketViewType);
                }
            }

            bool createsNewSocketGroup = false;
            // No reusable context: the new group's link state comes from the series group's own
            // IsLinked flag, or for other views from whether the active display protocol's
            // linked-view list contains the source view.
            if (newViewContext == null)
            {
                IViewContextSequence seq = viewContext as IViewContextSequence;
                bool linked = true;
                if (seq != null)
                {
                    linked = seq.IsLinked;
                }
                else
                {
                    DisplayProtocol dp = Root.GetRoot().ActiveDisplayProtocol;
                    linked = dp.LinkedViews.Value.LinkedViews.Contains(viewContext);
                }
                CreateNewSocketGroup(viewContext, socketViewType, mprCL, linked, out newViewContext);
                createsNewSocketGroup = true;
            }

            // SetLut only copies when the source is both a ViewContext and a ViewContextSequence
            // and the target is IContextIp; otherwise the target keeps its own LUT.
            SetLut(viewContext, newViewContext);

            bool selectOnCommit = false;
            // Selection is read before the swap because the source context leaves the display area
            // once it is replaced.
            Selectable selectable = viewContext as Selectable;
            if (selectable != null && (selectable.SelectionState & SelectionState.Selected) != 0)
            {
                selectOnCommit = true;
            }

            // Taking over the placement description and the list index puts the new view in the
            // same tile and keeps the order of the other views; a source not found in its own
            // display area list is appended at the end instead.
            newViewContext.PlacementDescription = viewContext.PlacementDescription;
            var da = viewContext.DisplayArea;
            int index = da.ViewContexts.IndexOf(viewContext);
            if (index >= 0)
            {
                da.ViewContexts[index] = newViewContext;
            }
            else
            {
                da.ViewContexts.Add(newViewContext);
            }

            // Selection is restored only if the source was selected and the new context can be
            // selected.
            if (selectOnCommit && newViewContext is Selectable)
            {
                // Dispatcher.Invoke is synchronous: the caller waits until the queued selection
                // runs at Background priority, after higher-priority queued work has been
                // processed.
                if (createsNewSocketGroup)
                {
                    // We should wait until new viewport were opened in HRS.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background,
                        (System.Action)(() => da.Stage.Selection.Select(newViewContext as Selectable)));
                }
                else
                {
                    da.Stage.Selection.Select(newViewContext as Selectable);
                }
            }

            // These two calls run after the swap and selection so that they act on the view now
            // shown in the display area.
            LeftDragManager.RestoreCommand();

            BackgroundAirSuppression.ApplyTo(newViewContext);
        }

        /// <summary>
        /// Returns the context of the first socket of the wanted type in an existing group. If that
        /// socket has nothing plugged, a context of the socket's ContextType is created and plugged
        /// first. It throws when the group has no socket of that type or the socket still has no
        /// context afterwards.
        /// </summary>
        private static IViewContext GetViewByType(IViewContextSocketGroup socketGroup, ViewType socketViewType)
        {
            var sockets = socketGroup.GetSockets(socketViewType);
            if (!sockets.Any())
            {
                throw new InvalidOperationException("Invalid socket group");
            }
            var socket = sockets.First();

            // Test the contexttype here, plug if necessary.
            var plugger = ViewContextSocketPlugger.FromSocket(socket);
            if (!plugger.HasPluggedViewContexts)
            {
                plugger.Plug(ViewContextCreator.Create(socket.ContextType));
            }

            var viewContext = socket.ViewContext;
            if (viewContext == null)
            {
                throw new InvalidOperationException("Invalid view context");
            }

            return viewContext;
        }

        /// <summary>
        /// Builds a socket group for the source view's modality, creates and plugs one new context
        /// per socket, and returns through newViewContext the context plugged into a socket of the
        /// wanted type. It applies one copy-to-group policy, then shares the source's sequence and
        /// volume with that returned context. Callers must pass a view that has a display area, or
        /// an exception is thrown before any group is created.
        /// </summary>
        private static void CreateNewSocketGroup(IViewContext viewContext, ViewType socketViewType, IClinicalLogic clinicalLogic, bool link, out IViewContext newViewContext)
        {
            var seq = viewContext as IContextSequence;
            // The modality falls back to the first CT/MR study modality whenever any link in the
            // sequence chain is null; for example a non-sequence view yields
            // Modalities.CTMRStudyModalities.First().
            var modality = (seq == null || seq.Sequence == null || seq.Sequence.Value == null || seq.Sequence.Value.ImageModality == null ? Modalities.CTMRStudyModalities.First() : seq.Sequence.Value.ImageModality);
            var da = viewContext.DisplayArea;
            if (da == null)
            {
                throw new InvalidOperationException("ViewContext does not have a valid DisplayArea.");
            }
            // The group's socket layout comes from the view types allowed for that modality, so a
            // modality without the requested view type fails at the check just below.
            var socketGroup = clinicalLogic.CreateSocketGroup(ModalityViewTypes.GetViewTypesForModality(modality));
            newViewContext = null;

            if (!socketGroup.GetSockets(socketViewType).Any())
            {
                throw new InvalidOperationException("Invalid socket group");
            }

            // Sockets and new contexts are kept as two parallel lists, so index i pairs the i-th
            // socket with the context created from that socket's own ContextType.
            var sockets = new List<IViewContextSocket>(socketGroup.Sockets.ToList());
            var newViewContexts = new List<IViewContext>(sockets.Select(item => ViewContextCreator.Create(item.ContextType)));

            // Linking replaces the linked-view collection with a new one built by Union, which
            // keeps the existing entries and adds each new context once.
            if (link)
            {
                var linkedViews = (clinicalLogic.DisplayProtocolContext as IContextLinkedViews).LinkedViews.Value;
                (clinicalLogic.DisplayProtocolContext as IContextLinkedViews).LinkedViews.Value = new LinkedViewsCollection(linkedViews.LinkedViews.Union(newViewContexts));
            }

            for (int i = 0; i < sockets.Count(); i++)
            {
                var newctx = newViewContexts[i];

                var socket = sockets[i];
                ViewContextSocketPlugger.FromSocket(socket).Plug(newctx);
                // Every socket of the wanted type overwrites newViewContext, so with two such
                // sockets the context plugged into the second one is returned, whereas
                // GetViewByType picks the first.
                if (socketGroup.GetSockets(socketViewType).Contains(socket))
                {
                    newViewContext = newctx;
                }
                // Every context in the new group gets the source's LUT, not only the returned one.
                SetLut(viewContext, newctx);
            }
            if (newViewContext == null)
            {
                throw new InvalidOperationException("Invalid view context.");
            }

            // Policy choice: on a non-floating monitor the standard CopyToApplyGroup policy copies
            // from the source view. Otherwise, if the active view has a 3D volume and the floating
            // policy exists, that policy copies from the active view and the standard one is
            // skipped. In every other case the standard policy runs.
            bool cloneToNewSocketGroupPolicy = true;
            if (da.MonitorInformation.Value != null && !da.MonitorInformation.Value.Floating)
            {
                cloneToNewSocketGroupPolicy = true;
            }
            else
            {
                var activeVc = ActiveViewProvider.ActiveViewContext;

                var ivcCommon = activeVc as IContextCommon;
                if (ivcCommon != null && ivcCommon.Volume3d.Value != null)
                {
                    var copyToGroupPolicy = clinicalLogic.GetPolicy(Policies.PolicyId.CopyToApplyGroupIfFloating) as ICopyToGroupPolicy;
                    if (copyToGroupPolicy != null)
                    {
                        copyToGroupPolicy.Apply(activeVc, socketGroup);
                        cloneToNewSocketGroupPolicy = false;
                    }
                }
                else
                {
                    cloneToNewSocketGroupPolicy = true;
                }
            }

            if (cloneToNewSocketGroupPolicy)
            {
                var copyToGroupPolicy = clinicalLogic.GetPolicy(Policies.PolicyId.CopyToApplyGroup) as ICopyToGroupPolicy;
                if (copyToGroupPolicy != null)
                {
                    copyToGroupPolicy.Apply(viewContext, socketGroup);
                }
            }

            // User-defined volumes are generated on the source view after the policy copy and
            // before its volume is handed to the new context.
            viewContext.GenerateUserDefinedVolumes();

            // Sequence and volume are only transferred to the returned context; the other contexts
            // in the new group get only the policy copy and the LUT.
            var newSequence = newViewContext as IContextSequence;
            if (seq != null && newSequence != null)
            {
                newSequence.Sequence.Value = seq.Sequence.Value;
                newSequence.SequenceDescription = seq.SequenceDescription;
            }

            var ictxNew = newViewContext as IContextCommon;
            var ictx = viewContext as IContextCommon;
            if (ictx != null && ictxNew != null)
            {
                ictxNew.Volume3d.Value = ictx.Volume3d.Value;
            }
        }

        /// <summary>
        /// The LUT is looked up by the source's study and view Id and assigned to the target's Lut
        /// state. When any cast or the lookup fails, the target is left untouched.
        /// </summary>
        private static void SetLut(IViewContext viewContext, IViewContext newViewContext)
        {
            // Copy the current lut.
            ViewContext vc = viewContext as ViewContext;
            ViewContextSequence vcs = viewContext as ViewContextSequence;
            Lut lut = null;
            var contextIp = newViewContext as IContextIp;
            if (vc != null && vcs != null
                && UIHelpers.TryGetLut(vcs.Sequence.Value.Study, vc.Id, out lut)
                && contextIp != null)
            {
                contextIp.Lut.Value = lut;
            }
        }

        private static void ExecuteResetMpr(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteResetMprImpl(null, e);
        }

        private static void ExecuteResetMprImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Decides whether an orientation or VR switch is offered. The view, or the active view
        /// when none is passed, must support MPR. For the new-group or series-group cases the
        /// result follows the boolean formula below; otherwise the view must sit in a socket group
        /// whose socket of that type is empty or not shown in any display area. It throws, like the
        /// switch itself, when the clinical app is missing.
        /// </summary>
        private static bool CanSwitchToManagedViewport(IViewContext viewContext, ViewType viewType, bool newGroup)
        {
            viewContext = viewContext ?? ActiveViewProvider.ActiveViewContext;
            if (viewContext != null
                && viewContext.CanDoMpr())
            {
                bool isSeriesGroup = viewContext is IViewContextSequence;
                if (newGroup || isSeriesGroup)
                {
                    // Worked cases: newGroup on a series group gives false; newGroup on a plain
                    // view gives true; a series group without newGroup gives true, because the
                    // switch will build a new group anyway.
                    return !newGroup || !isSeriesGroup;
                }

                IClinicalLogic mprCL = null;
                ClinicalAppProvider.TryGetClinicalApp("MprCompare", out mprCL);
                if (mprCL == null)
                {
                    throw new InvalidOperationException("Could not get the Clinical App.");
                }
                var socketGroup = mprCL.SocketGroups.FirstOrDefault(sg => sg.Sockets.Any(s => s.ViewContext == viewContext));
                if (socketGroup != null)
                {
                    var socket = socketGroup.GetSockets(viewType).FirstOrDefault();
                    if (socket != null)
                    {
                        // A socket whose context is already placed in a display area means that
                        // view is already on screen, so the switch is not offered; a view in no
                        // socket group also yields false.
                        if (socket.ViewContext == null || socket.ViewContext.DisplayArea == null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private static void CanExecuteResetMpr(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecutResetMprImpl(null, e);
        }

        private static bool CanExecutResetMprImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
            return e.CanExecute;
        }

        /// <summary>
        /// Unlike the orientation commands, this one falls back to the focused view, not the active
        /// view.
        /// </summary>
        private static void ExecuteDisplayOriginal(object sender, ExecutedRoutedEventArgs e)
        {
            IViewContext viewContext = e.Parameter as IViewContext ?? FocusViewProvider.FocusViewContext;
            ExecuteDisplayOriginalImpl(viewContext, e);
        }

        /// <summary>
        /// Replaces a sequence view with a plain ViewContextSequence showing the same sequence in
        /// the same slot and layout. It keeps whether the old view was in the active display
        /// protocol's linked views. The linked check runs before the null test, so an active
        /// display protocol must exist even for a null view.
        /// </summary>
        private static void ExecuteDisplayOriginalImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            var seq = viewContext as IContextSequence;

            // are the views currently linked?
            DisplayProtocol dp = Root.GetRoot().ActiveDisplayProtocol;
            bool linked = dp.LinkedViews.Value.LinkedViews.Contains(viewContext);

            // A null or non-sequence view only marks the event handled without changing the
            // display.
            if (viewContext != null && seq != null)
            {
                IViewContextSequence newViewContext = new ViewContextSequence();
                newViewContext.Sequence.Value = seq.Sequence.Value;
                newViewContext.PlacementDescription = viewContext.PlacementDescription;
                var newVCSeq = newViewContext as ViewContextSequence;
                if (newVCSeq != null)
                {
                    newVCSeq.IsLinked = linked;
                }

                var da = viewContext.DisplayArea;
                int index = da.ViewContexts.IndexOf(viewContext);
                if (index >= 0)
                {
                    da.ViewContexts[index] = newViewContext;
                }
                else
                {
                    da.ViewContexts.Add(newViewContext);
                }
            }
            e.Handled = true;
        }

        private static void CanExecuteDisplayOriginal(object sender, CanExecuteRoutedEventArgs e)
        {
            IViewContext viewContext = e.Parameter as IViewContext ?? FocusViewProvider.FocusViewContext;
            CanExecuteDisplayOriginalSeriesImpl(viewContext, e);
        }

        /// <summary>
        /// Enabled only for views that show a sequence but are not already a plain
        /// ViewContextSequence, so a view that already shows the original cannot be replaced again.
        /// </summary>
        private static bool CanExecuteDisplayOriginalSeriesImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = viewContext != null
                && viewContext is IContextSequence
                && !(viewContext is ViewContextSequence);
            e.Handled = true;
            return e.CanExecute;
        }

        /// <summary>
        /// Replaces every view of the socket groups that contain the selected viewport, across all
        /// clinical applications, with plain sequence views in the same display area. Only the
        /// selected view keeps its sequence; the others become empty viewports. Views not in any
        /// socket group fall back to the single-view behaviour.
        /// </summary>
        private static void ExecuteDisplayOriginalSeriesGroup(object sender, ExecutedRoutedEventArgs e)
        {
            IViewContext viewContext = e.Parameter as IViewContext;
            if (viewContext != null)
            {
                var da = viewContext.DisplayArea;

                var root = Root.GetRoot();
                // Any missing link in the root, study context, display protocol or application
                // chain, or a view without a display area, returns without marking the event
                // handled.
                if (root == null ||
                    root.ActiveStudyContext == null ||
                    root.ActiveStudyContext.DisplayProtocol == null ||
                    root.ActiveStudyContext.DisplayProtocol.ClinicalApplications == null ||
                    da == null)
                {
                    return;
                }

                // A group matches when one of its sockets holds a context in the same display area
                // with the same Id as the selected view.
                var socketGroupsContainingSelectedViewport = root.ActiveStudyContext.DisplayProtocol.ClinicalApplications
                    .SelectMany(cl => cl.SocketGroups
                        .Where(sg => sg.Sockets.Any(s =>
                        {
                            var vc = s.ViewContext;
                            return vc != null && vc.DisplayArea != null && vc.DisplayArea == da && vc.Id == viewContext.Id;
                        })));

                if (!socketGroupsContainingSelectedViewport.Any())
                {
                    ExecuteDisplayOriginal(sender, e); // keep the original behavior for non MPR/VR series
                    return;
                }

                foreach (var socketGroup in socketGroupsContainingSelectedViewport)
                {
                    foreach (var socket in socketGroup.Sockets)
                    {
                        var oldvc = socket.ViewContext;
                        var oldvcseq = oldvc as IContextSequence;
                        if (oldvc != null && oldvc.DisplayArea != null && oldvc.DisplayArea == da)
                        {
                            var newvc = new ViewContextSequence();
                            newvc.PlacementDescription = oldvc.PlacementDescription;
                            if (viewContext.Id == oldvc.Id)
                            {
                                newvc.Sequence.Value = oldvcseq.Sequence.Value;
                            }
                            else
                            {
                                newvc.Sequence.Value = null;
                            }
                            // Remove followed by Add puts each new view at the end of the display
                            // area's list instead of at the old view's index, unlike the
                            // single-view swap above.
                            da.ViewContexts.Remove(oldvc);
                            da.ViewContexts.Add(newvc);
                        }
                    }
                }
            }
            else
            {
                // Without a view context parameter there is no fallback to the active or focused
                // view; the user only gets this message box.
                MessageBox.Show("Not a MPR/VR Series.");
            }

            e.Handled = true;
        }

        /// <summary>
        /// Clears the sequence of the parameter's view, which empties it. There is no fallback to
        /// the active view, so a null or non-sequence parameter changes nothing.
        /// </summary>
        private static void ExecuteCancelMpr(object sender, ExecutedRoutedEventArgs e)
        {
            IContextSequence seq = e.Parameter as IContextSequence;
            if (seq != null)
            {
                seq.Sequence.Value = null;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The active view is used only when the parameter is null; a non-null parameter that is
        /// not IContextMpr disables the command instead of falling back.
        /// </summary>
        private static void CanExecuteToggleCrosshairLength(object sender, CanExecuteRoutedEventArgs e)
        {
            IContextMpr vc = (e.Parameter != null ? e.Parameter : ActiveViewProvider.ActiveViewContext) as IContextMpr;
            if (vc != null)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The view's current length only chooses the new value; the toggle writes the
        /// application-wide CrosshairLength setting, not the view's own state. A length that is
        /// neither Long nor Short leaves the setting as it is.
        /// </summary>
        private static void ExecuteToggleCrosshairLength(object sender, ExecutedRoutedEventArgs e)
        {
            IContextMpr vc = (e.Parameter != null ? e.Parameter : ActiveViewProvider.ActiveViewContext) as IContextMpr;
            if (vc != null)
            {
                var currentLength = vc.CrosshairLength.Value;
                if (CrosshairLength.Long == currentLength)
                {
                    Valvaren.Hrs.Configuration.ApplicationSettings.Instance.CrosshairLength = CrosshairLength.Short;
                }
                else if (CrosshairLength.Short == currentLength)
                {
                    Valvaren.Hrs.Configuration.ApplicationSettings.Instance.CrosshairLength = CrosshairLength.Long;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// The `as` cast here makes any non-view parameter fall back to the active view.
        /// </summary>
        private static void CanExecuteMprRange(object sender, CanExecuteRoutedEventArgs args)
        {
            IViewContext vc = (args.Parameter as IViewContext) ?? ActiveViewProvider.ActiveViewContext;
            CanExecuteMprRangeImpl(vc, args);
        }

        /// <summary>
        /// Range marking needs an IMprRange view that is not filtered and can do MPR; all four
        /// conditions must hold, and a null view gives false.
        /// </summary>
        private static bool CanExecuteMprRangeImpl(IViewContext viewContext, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = viewContext != null
                && viewContext is IMprRange
                && !UIHelpers.IsViewportFiltered(viewContext.Id)
                && viewContext.CanDoMpr();
            args.Handled = true;
            return args.CanExecute;
        }

        private static void ExecuteMprRange(object sender, ExecutedRoutedEventArgs args)
        {
            ExecuteMprRangeImpl(null, args);
        }

        private static void ExecuteMprRangeImpl(IViewContext viewContext, ExecutedRoutedEventArgs args)
        {
            // no-op
        }

        /// <summary>
        /// This handler, like the Start, End and Clear execute handlers, uses a direct cast, so a
        /// non-null parameter must be an IViewContext or an InvalidCastException is thrown; only
        /// null falls back to the active view.
        /// </summary>
        private static void CanExecuteStartMprRange(object sender, CanExecuteRoutedEventArgs args)
        {
            CanExecuteStartMprRangeImpl((IViewContext)(args.Parameter ?? ActiveViewProvider.ActiveViewContext), args);
        }

        private static bool CanExecuteStartMprRangeImpl(IViewContext viewContext, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = viewContext is IMprRange;
            args.Handled = true;
            return args.CanExecute;
        }

        private static void ExecuteStartMprRange(object sender, ExecutedRoutedEventArgs args)
        {
            ExecuteStartMprRangeImpl((IViewContext)(args.Parameter ?? ActiveViewProvider.ActiveViewContext), args);
        }

        /// <summary>
        /// index starts at 0 and is passed by ref, so whatever value the anchor lookup leaves in it
        /// becomes Start; the lookup's bool result is not checked.
        /// </summary>
        private static void ExecuteStartMprRangeImpl(IViewContext viewContext, ExecutedRoutedEventArgs args)
        {
            var mpr = viewContext as IMprRange;
            if (mpr != null)
            {
                int index = 0;
                var vpId = (mpr as IViewContext).Id;
                UIHelpers.TryGetAnchorImageIndexFromSequenceViewport(vpId, ref index);
                mpr.Start = index;
            }
        }

        private static void CanExecuteEndMprRange(object sender, CanExecuteRoutedEventArgs args)
        {
            CanExecuteEndMprRangeImpl((IViewContext)(args.Parameter ?? ActiveViewProvider.ActiveViewContext), args);
        }

        private static bool CanExecuteEndMprRangeImpl(IViewContext viewContext, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = viewContext is IMprRange;
            args.Handled = true;
            return args.CanExecute;
        }

        private static void ExecuteEndMprRange(object sender, ExecutedRoutedEventArgs args)
        {
            ExecuteEndMprRangeImpl((IViewContext)(args.Parameter ?? ActiveViewProvider.ActiveViewContext), args);
        }

        /// <summary>
        /// Mirrors the start handler: the anchor image index of the same viewport becomes End.
        /// </summary>
        private static void ExecuteEndMprRangeImpl(IViewContext viewContext, ExecutedRoutedEventArgs args)
        {
            var mpr = viewContext as IMprRange;
            if (mpr != null)
            {
                int index = 0;
                var vpId = (mpr as IViewContext).Id;
                UIHelpers.TryGetAnchorImageIndexFromSequenceViewport(vpId, ref index);
                mpr.End = index;
            }
        }

        /// <summary>
        /// This one uses an `as` cast, so an unsuitable parameter disables the command rather than
        /// throwing.
        /// </summary>
        private static void CanExecuteClearMprRange(object sender, CanExecuteRoutedEventArgs args)
        {
            CanExecuteClearMprRangeImpl((args.Parameter ?? ActiveViewProvider.ActiveViewContext) as IViewContext, args);
        }

        /// <summary>
        /// Clearing is offered only once a range has been set on an IMprRange view.
        /// </summary>
        private static bool CanExecuteClearMprRangeImpl(IViewContext viewContext, CanExecuteRoutedEventArgs args)
        {
            var mpr = viewContext as IMprRange;
            args.CanExecute = mpr != null && mpr.RangeIsSet;
            args.Handled = true;
            return args.CanExecute;
        }

        private static void ExecuteClearMprRange(object sender, ExecutedRoutedEventArgs args)
        {
            ExecuteClearMprRangeImpl((IViewContext)(args.Parameter ?? ActiveViewProvider.ActiveViewContext), args);
        }

        private static void ExecuteClearMprRangeImpl(IViewContext viewContext, ExecutedRoutedEventArgs args)
        {
            var mpr = viewContext as IMprRange;
            if (mpr != null)
            {
                mpr.ClearRange();
            }
        }

        /// <summary>
        /// The single progress presenter shared by the show and close commands; showing it again
        /// terminates the previous one first, so at most one is tracked at a time.
        /// </summary>
        private static IPresenterProgress _saveSeriesProgress = null;
        /// <summary>
        /// The error text goes in the second message slot, with the first left empty, and the
        /// do-not-show checkbox hidden.
        /// </summary>
        private static void ExecuteShowSaveDerivedImageError(object sender, ExecutedRoutedEventArgs e)
        {
            ShowWarningDialog(Localized._saveDerivedImageErrorCaption, "",
                Localized._saveDerivedImageErrorMessage, false, false, WarningMessageType.Error);
            e.Handled = true;
        }

        private static void CanExecuteSaveDerivedSeries(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            IViewContext viewContext = (e.Parameter != null ? e.Parameter : ActiveViewProvider.ActiveViewContext) as IViewContext;
            CanExecuteSaveDerivedSeriesImpl(viewContext, e);
        }

        /// <summary>
        /// Enabled only when the user may save derived images for the view's study and the view's
        /// first host visual is an IDicomImageDataProvider that reports it can capture a series.
        /// The result is then ANDed with the EMR session flag, so an allowed, capturable view in an
        /// EMR session still gives false.
        /// </summary>
        private static bool CanExecuteSaveDerivedSeriesImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (viewContext != null && IsUserAllowedToSaveDerivedSeries(viewContext))
            {
                IPresenterViewHost host = null;
                host = RootListener.GetRootListener().GetViewHostsByViewContext(viewContext).FirstOrDefault();
                IDicomImageDataProvider dicomDataProvider = null;
                if (host != null)
                {
                    dicomDataProvider = host.Visual as IDicomImageDataProvider;
                }
                if (dicomDataProvider != null)
                {
                    e.CanExecute = dicomDataProvider.CanCaptureSeries();
                }
            }

            // If session is EMR
            e.CanExecute = e.CanExecute && !(bool)Application.Current.Properties["IsEMRSessionType"];

            e.Handled = true;

            return e.CanExecute;
        }

        private static void ExecuteSaveDerivedSeries(object sender, ExecutedRoutedEventArgs e)
        {
            IViewContext viewContext = (e.Parameter != null ? e.Parameter : ActiveViewProvider.ActiveViewContext) as IViewContext;
            ExecuteSaveDerivedSeriesImpl(viewContext, e);
        }

        /// <summary>
        /// Starts a derived-series save for an MPR view. Contexts that are not ViewContextMpr
        /// become null, find no host and do nothing. In a web session a PGP study stops here after
        /// IsStudyPgp has shown its own warning. The study is locked before the payload is built
        /// and the configured WCF endpoint is handed to the view's data provider.
        /// </summary>
        private static void ExecuteSaveDerivedSeriesImpl(IViewContext viewContextArgs, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            var viewContext = viewContextArgs as ViewContextMpr;

            // Like the EMR flag, IsWebSession must be present as a bool in the application
            // properties.
            var webSession = (bool) Application.Current.Properties["IsWebSession"];
            if (webSession && IsStudyPgp(viewContext))
            {
                return; // Save Derived Series is not available for PGP studies
            }

            IPresenterViewHost host = null;
            if (viewContext != null)
            {
                host = RootListener.GetRootListener().GetViewHostsByViewContext(viewContext).FirstOrDefault();
            }
            IDicomImageDataProvider dicomDataProvider = null;
            if (host != null)
            {
                dicomDataProvider = host.Visual as IDicomImageDataProvider;
            }
            if (dicomDataProvider != null)
            {
                bool doNotShowAgain;
                // The annotation notice is informational only: saving continues whatever the user
                // answers. A ticked checkbox is stored and saved immediately, so later saves skip
                // the check.
                if (!ApplicationSettings.Instance.DoNotAskMeAgainSaveDerivedSeries && MprViewHasPersistentAnnotations(viewContext))
                {
                    doNotShowAgain = ShowWarningDialog(Localized._persistentAnnotationWarningCaption,
                        Localized._persistentAnnotationWarningMessage, "", true, false, WarningMessageType.Information);
                    if (doNotShowAgain)
                    {
                        ApplicationSettings.Instance.DoNotAskMeAgainSaveDerivedSeries = doNotShowAgain;
                        ApplicationSettings.Instance.Save();
                    }
                }

                // Without the study lock the user is warned and nothing is prepared or uploaded.
                if (!TryLockStudyForWriting(viewContext))
                {
                    ShowWarningDialog(Localized._saveDerivedSeriesWarningCapture, "",
                        Localized._saveDerivedSeriesWarningMessage, false, false, WarningMessageType.Warning);
                    return;
                }

                var volume = viewContext.Volume3d.Value;
                var payloadObject = new Payload(volume);

                // The service is found by name in the service model configuration. In a web
                // session the service named after DerivedSeriesForHrsd's full type name is used;
                // otherwise the one named after DerivedSeries. mprContext is non-null at this
                // point, so the session flag alone decides.
                var serviceSection = ConfigurationManager.GetSection("system.serviceModel/services") as ServicesSection;
                ServiceElementCollection serviceCollection = serviceSection.Services;
                var mprContext = viewContext;
                var services = webSession && mprContext != null
                    ? serviceCollection.Cast<ServiceElement>().Where(service => service.Name == typeof (DerivedSeriesForHrsd).ToString())
                    : serviceCollection.Cast<ServiceElement>().Where(service => service.Name == typeof (DerivedSeries).ToString());
                // SingleOrDefault throws if two configured services share the name. A service
                // missing or with any endpoint count other than one skips the preparation, though
                // a web session still shows the dialog below.
                var serviceElement = services.SingleOrDefault();
                if (serviceElement != null && (serviceElement.Endpoints.Count == 1))
                {
                    var endpoint = serviceElement.Endpoints[0];

                    if (webSession)
                    {
                        // In a web session the payload is registered with the upload manager
                        // before the view data is prepared, so the upload is tracked from the
                        // start.
                        UploadManager.Instance().AddUploadManager(payloadObject, volume);
                    }

                    dicomDataProvider.PrepareViewDataForSeriesCreation(payloadObject, EndpointAddress10.FromEndpointAddress(
                        new System.ServiceModel.EndpointAddress(endpoint.Address)));
                }

                if (webSession)
                {
                    DerivedSeriesDialogHandler.ShowDialogOnStartSave();
                }
            }
        }

        /// <summary>
        /// Terminates any progress window still open, then creates, captions and runs a new one,
        /// keeping it in the shared field for the close command.
        /// </summary>
        private static void ExecuteShowDeriveSeriesProgressWindow(object sender, ExecutedRoutedEventArgs e)
        {
            if (_saveSeriesProgress != null)
            {
                _saveSeriesProgress.Terminate();
                _saveSeriesProgress = null;
            }
            _saveSeriesProgress = UIFactory.Get<IPresenterProgress>();
            _saveSeriesProgress.Caption = Localized._saveDerivedSeriesInProgressCaption;
            _saveSeriesProgress.Message = Localized._saveDerivedSeriesInProgressMessage;
            _saveSeriesProgress.Execute();
            e.Handled = true;
        }

        /// <summary>
        /// Opens the derived-series status dialog; there is no view check at execution, the
        /// can-execute handler does the gating.
        /// </summary>
        private static void ExecuteShowSaveDerivedSeriesStatusWindow(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteShowSaveDerivedSeriesStatusImpl(null, e);
            e.Handled = true;
        }

        private static void ExecuteShowSaveDerivedSeriesStatusImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            DerivedSeriesDialogHandler.ShowDialogOnManualInvoke();
            e.Handled = true;
        }

        private static void CanExecuteShowSaveDerivedSeriesStatus(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            IViewContext viewContext = (e.Parameter != null ? e.Parameter : ActiveViewProvider.ActiveViewContext) as IViewContext;
            CanExecuteShowSaveDerivedSeriesStatusImpl(viewContext, e);
        }

        /// <summary>
        /// Uses the same conditions as saving a derived series, and additionally requires at least
        /// one study upload manager, so the status window is offered only while uploads are
        /// tracked.
        /// </summary>
        private static bool CanExecuteShowSaveDerivedSeriesStatusImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            CanExecuteSaveDerivedSeriesImpl(viewContext, e);
            if (!e.CanExecute)
            {
                return e.CanExecute;
            }

            if (UploadManager.Instance().StudyUploadManagers.Count == 0)
            {
                e.CanExecute = false;
            }
            return e.CanExecute;
        }

        /// <summary>
        /// Closing when no progress window is open only marks the event handled.
        /// </summary>
        private static void ExecuteCloseDeriveSeriesProgressWindow(object sender, ExecutedRoutedEventArgs e)
        {
            if (_saveSeriesProgress != null)
            {
                _saveSeriesProgress.Terminate();
                _saveSeriesProgress = null;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Both handlers are kept in static fields so that the same delegate instances can be
        /// removed with -= when the active view changes; each just triggers the display refresh.
        /// </summary>
        private static PropertyChangedEventHandler _projectionModeChanged =
            delegate { UpdateUI(); };

        private static PropertyChangedEventHandler _slabThicknessChanged =
            delegate { UpdateUI(); };

        /// <summary>
        /// The MPR context currently subscribed to; null when the active view is not an MPR view.
        /// </summary>
        private static IContextMpr _prevContextMpr = null;

        /// <summary>
        /// Moves the projection-mode and slab-thickness subscriptions to the new active view.
        /// Switching from MPR view A to a non-MPR view B unsubscribes A and leaves nothing
        /// subscribed, because the field becomes null.
        /// </summary>
        private static void HandleActiveViewChange()
        {
            var acvc = ActiveViewProvider.ActiveViewContext as IContextMpr;

            // Handle removing old participant.
            if (_prevContextMpr != null)
            {
                _prevContextMpr.ProjectionMode.PropertyChanged -= _projectionModeChanged;
                _prevContextMpr.SlabThicknessMm.PropertyChanged -= _slabThicknessChanged;
            }

            if (acvc != null)
            {
                acvc.ProjectionMode.PropertyChanged += _projectionModeChanged;
                acvc.SlabThicknessMm.PropertyChanged += _slabThicknessChanged;
            }

            _prevContextMpr = acvc;
        }

        #region VRMenu

        /// <summary>
        /// Flips whether clipped volume bounds are shown; views that are not IViewContextVR are
        /// ignored, though the event is still marked handled.
        /// </summary>
        private static void ExecuteToggleVolumeBoundsVisibility(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            IViewContext mprViewContext = e.Parameter as IViewContext ?? ActiveViewProvider.ActiveViewContext;

            var vr = mprViewContext as IViewContextVR;
            if (vr != null)
            {
                var showClippedVolumeBounds = vr.ShowClippedVolumeBounds.Value;
                vr.ShowClippedVolumeBounds.Value = !showClippedVolumeBounds;
            }
        }

        /// <summary>
        /// Flips the ShowBodyDomainOnly state of a volume-rendering view, using the same parameter
        /// fallback as the bounds toggle.
        /// </summary>
        private static void ExecuteToggleTableVisibility(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            IViewContext mprViewContext = e.Parameter as IViewContext ?? ActiveViewProvider.ActiveViewContext;

            var vr = mprViewContext as IViewContextVR;
            if (vr != null)
            {
                var showBodyDomainOnly = vr.ShowBodyDomainOnly.Value;
                vr.ShowBodyDomainOnly.Value = !showBodyDomainOnly;
            }
        }

        /// <summary>
        /// Enabled for any view that can do MPR, even though the toggles act only on
        /// volume-rendering views.
        /// </summary>
        private static void CanExecute3d(object sender, CanExecuteRoutedEventArgs e)
        {
            IViewContext mprViewContext = e.Parameter as IViewContext ?? ActiveViewProvider.ActiveViewContext;
            e.CanExecute = mprViewContext != null && mprViewContext.CanDoMpr();
            e.Handled = true;
        }

        /// <summary>
        /// Switches the slab projection between Average and Maximum on an MPR or SPR view. An MPR
        /// view needs a slab thickness above 0 mm, an SPR view above 1 mm; a context that is both
        /// is judged as MPR. When the thickness rule fails, the local placeholder state is never
        /// used and the view is unchanged.
        /// </summary>
        private static void ExecuteCycleIntensityProjection(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            IViewContext mprViewContext = e.Parameter as IViewContext ?? ActiveViewProvider.ActiveViewContext;
            IViewContextMpr baseMpr = mprViewContext as IViewContextMpr;
            IViewContextSpr sprVC = mprViewContext as IViewContextSpr;
            IPrimaryState<ProjectionMode> _projectionMode = new PrimaryState<ProjectionMode>(ProjectionMode.Average);
            bool toggleIntensityProjectionMode = false;

            if (baseMpr != null)
            {
                if (baseMpr.SlabThicknessMm.Value > 0)
                {
                    toggleIntensityProjectionMode = true;
                    _projectionMode = baseMpr.ProjectionMode;
                }
            }
            else if (sprVC != null)
            {
                if (sprVC.SlabThicknessMm.Value > 1)
                {
                    toggleIntensityProjectionMode = true;
                    _projectionMode = sprVC.ProjectionMode;
                }
            }
            

            // Cycle Off -> MIP -> AIP -> Off; "off" is the view's plain slab, Average (005's projection
            // modes have no Off: a view without projection is a slab at its minimum thickness)
            if (toggleIntensityProjectionMode)
            {
                // Average becomes Maximum, Maximum becomes Average, and any other mode becomes
                // Average; for example an SPR view at 2 mm in Maximum switches to Average, while
                // one at 1 mm is left as is.
                if (_projectionMode.Value == ProjectionMode.Average)
                {
                    _projectionMode.Value = ProjectionMode.Maximum;
                }
                else if (_projectionMode.Value == ProjectionMode.Maximum)
                {
                    _projectionMode.Value = ProjectionMode.Average;
                }
                else
                {
                    _projectionMode.Value = ProjectionMode.Average;
                }
                if (baseMpr != null)
                {
                    baseMpr.ProjectionMode.Value = _projectionMode.Value;
                }
                else if (sprVC != null)
                {
                    sprVC.ProjectionMode.Value = _projectionMode.Value;
                }
            }
        }

        /// <summary>
        /// Mirrors the execute thresholds, so the command is enabled exactly when a toggle would
        /// change the view: MPR slab above 0 mm or SPR slab above 1 mm.
        /// </summary>
        private static void CanExecuteCycleIntensityProjection(object sender, CanExecuteRoutedEventArgs e)
        {
            IViewContext mprViewContext = e.Parameter as IViewContext ?? ActiveViewProvider.ActiveViewContext;
            IViewContextMpr baseMpr = mprViewContext as IViewContextMpr;
            IViewContextSpr sprVC = mprViewContext as IViewContextSpr;
            bool enableIPModeToggle = false;

            if (baseMpr != null)
            {
                if (baseMpr.SlabThicknessMm.Value > 0)
                {
                    enableIPModeToggle = true;
                }
            }
            else if (sprVC != null && sprVC.SlabThicknessMm.Value > 1)
            {
                enableIPModeToggle = true;
            }
            e.CanExecute = enableIPModeToggle;
            e.Handled = true;
        }

        #endregion // VRMenu

        #region SaveDerivedSeries

        /// <summary>
        /// Returns false when any link from view to study is missing. For a PGP or master study it
        /// shows the not-supported warning itself before returning true, so callers must not show a
        /// second message.
        /// </summary>
        private static bool IsStudyPgp(IViewContext viewContext)
        {
            var contextCommon = viewContext as IContextCommon;
            if (contextCommon == null || contextCommon.Sequence == null || contextCommon.Sequence.Value == null || contextCommon.Sequence.Value.Study == null)
            {
                return false;
            }

            if (contextCommon.Sequence.Value.Study.IsPgpOrMaster)
            {
                ShowWarningDialog(Localized._notSupportedPgpStudyCaption,
                    Localized._notSupportedPgpStudy1, Localized._notSupportedPgpStudy2, false, true, WarningMessageType.Warning);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The study is resolved again from its Id. Saving is allowed only when that study can be
        /// locked and the current user is granted the SaveDerivImg activity for it; any missing
        /// link returns false.
        /// </summary>
        private static bool IsUserAllowedToSaveDerivedSeries(IViewContext viewContext)
        {
            var applicationContext = ContextApplication.Instance;
            var contextCommon = viewContext as IContextCommon;
            if (contextCommon != null && contextCommon.Sequence != null)
            {
                var sequence = contextCommon.Sequence.Value;
                if (sequence != null && sequence.Study != null)
                {
                    var study = Study.FromId(sequence.Study.Id);
                    if (study != null && study.CanLockStudy)
                    {
                        var currentUser = applicationContext.CurrentUser;
                        if (currentUser != null)
                        {
                            return currentUser.IsActivityAllowed(study, "SaveDerivImg");
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the MPR view's volume has at least one annotation not marked Temporary; a
        /// null view, no volume or an empty annotation set gives false.
        /// </summary>
        private static bool MprViewHasPersistentAnnotations(ViewContextMpr viewContext)
        {
            bool hasPersistentAnnotations = false;
            IVolume3d volume3d = null;
            if (viewContext != null)
            {
                volume3d = viewContext.Volume3d.Value;
            }

            if (volume3d != null && volume3d.Annotations.Count > 0)
            {
                hasPersistentAnnotations = volume3d.Annotations.Any(an => !an.Value.Temporary);
            }

            return hasPersistentAnnotations;
        }

        /// <summary>
        /// There are no null checks here, so the view must be an IContextCommon with a sequence and
        /// study; the save path reaches it only after a data provider was found for an MPR view.
        /// </summary>
        private static bool TryLockStudyForWriting(IViewContext viewContext)
        {
            var contextCommon = viewContext as IContextCommon;
            var study = Study.FromId(contextCommon.Sequence.Value.Study.Id);
            return study != null && study.TryLockStudy();
        }

        /// <summary>
        /// Fills and runs a warning presenter and returns its DoNotShowAgain state read after
        /// Execute, which reflects the checkbox; callers that hide the checkbox ignore the result.
        /// </summary>
        private static bool ShowWarningDialog(string caption, string msg1, string msg2, bool chkboxVisible, bool doNotShowAgain, WarningMessageType messageType)
        {
            var instance = UIFactory.Get<IPresenterWarning>();
            instance.Caption = caption;
            instance.Message1 = msg1;
            instance.Message2 = msg2;
            instance.CheckBoxVisible = chkboxVisible;
            instance.DoNotShowAgain = doNotShowAgain;
            instance.MessageType = messageType;
            instance.Execute();
            return instance.DoNotShowAgain;
        }
        #endregion SaveDerivedSeries

        #region AutoSelect
        /// <summary>
        /// Sends the display-protocol refresh command with no parameter; it runs on every
        /// projection-mode or slab-thickness change of the watched MPR view.
        /// </summary>
        private static void UpdateUI()
        {
            HrsCommandManager.SendCommandToHrs(IndexViewportCommands.RefreshDisplayProtocolafterapplyingaPreset, null);
        }
        #endregion AutoSelect

        #region CommandBindings

        /// <summary>
        /// These wrappers adapt the orientation checks to the table's signature. They do not set
        /// Handled; the validation binding does that after calling them.
        /// </summary>
        private static bool CanExecuteAxialViewImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSwitchToManagedViewport(viewContext, ViewTypes.MprAxial, false);
            return e.CanExecute;
        }

        private static bool CanExecuteCoronalViewImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSwitchToManagedViewport(viewContext, ViewTypes.MprCoronal, false);
            return e.CanExecute;
        }

        private static bool CanExecuteSagittalViewImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSwitchToManagedViewport(viewContext, ViewTypes.MprSagittal, false);
            return e.CanExecute;
        }

        private static bool CanExecuteVRColorViewImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSwitchToManagedViewport(viewContext, ViewTypes.VRColor, false);
            return e.CanExecute;
        }

        private static bool CanExecuteVRMIPViewImpl(IViewContext viewContext, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSwitchToManagedViewport(viewContext, ViewTypes.VRMIP, false);
            return e.CanExecute;
        }

        /// <summary>
        /// The menu-table execute wrappers always pass false for newGroup, so the generic menu can
        /// only reuse or create a group, never force a new one.
        /// </summary>
        private static void ExecuteSwitchToAxialViewImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            SwitchToManagedViewport(viewContext, ViewTypes.MprAxial, false);
        }

        private static void ExecuteSwitchToCoronalViewImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            SwitchToManagedViewport(viewContext, ViewTypes.MprCoronal, false);
        }

        private static void ExecuteSwitchToSagittalViewImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            SwitchToManagedViewport(viewContext, ViewTypes.MprSagittal, false);
        }

        private static void ExecuteSwitchToVRColorViewImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            SwitchToManagedViewport(viewContext, ViewTypes.VRColor, false);
        }

        private static void ExecuteSwitchToVRMIPViewImpl(IViewContext viewContext, ExecutedRoutedEventArgs e)
        {
            SwitchToManagedViewport(viewContext, ViewTypes.VRMIP, false);
        }

        /// <summary>
        /// Builds the validation binding for the generic menu. Its execute handler only marks the
        /// event handled. The can-execute handler expects an object array of exactly two items, a
        /// view context and a command Guid; the direct casts throw on other types. An unknown Guid
        /// or null view gives false; for example {axialView, AxialView.Id} is answered by
        /// CanExecuteAxialViewImpl.
        /// </summary>
        internal static CommandBinding Validate3DMPRBinding(ICommand command)
        {
            return new CommandBinding(command,
                (s, e) =>
                {
                    e.Handled = true;
                },
                (s, e) =>
                {
                    e.CanExecute = false;
                    var args = e.Parameter as Object[];
                    if (args != null && args.Count() == 2)
                    {
                        var srcVc = (IViewContext)args[0];
                        Guid cmdId = (Guid)args[1];
                        if (_bindings3DMPRMenu.ContainsKey(cmdId) && srcVc != null)
                        {
                            e.CanExecute = _bindings3DMPRMenu[cmdId].Key(srcVc, e);
                        }
                    }

                    e.Handled = true;
                });
        }

        /// <summary>
        /// Runs the execute half of the table entry named by the Guid, with the same two-item array
        /// as validation. Its own can-execute is always true, so gating is left to the validation
        /// command.
        /// </summary>
        internal static CommandBinding Execute3DMPRMenuCommand(ICommand command)
        {
            return new CommandBinding(command,
                (s, e) =>
                {
                    var args = e.Parameter as Object[];
                    if (args != null && args.Count() == 2)
                    {
                        var srcVc = (IViewContext)args[0];
                        Guid cmdId = (Guid)args[1];
                        if (_bindings3DMPRMenu.ContainsKey(cmdId) && srcVc != null)
                        {
                            _bindings3DMPRMenu[cmdId].Value(srcVc, e);
                        }
                    }
                    e.Handled = true;
                },
                (s, e) =>
                {
                    e.CanExecute = true;
                    e.Handled = true;
                });
        }

        /// <summary>
        /// Maps each menu command's Id to a pair whose Key is its can-execute function and whose
        /// Value is its execute action; both take the view context from the menu parameter instead
        /// of the routed parameter.
        /// </summary>
        private static Dictionary<Guid, KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>> _bindings3DMPRMenu = new Dictionary<Guid, KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>>();

        /// <summary>
        /// Adds the thirteen menu entries; Dictionary.Add throws on a repeated Id, which is why the
        /// constructor may run only once.
        /// </summary>
        static void Register3DMPRMenuCommands()
        {
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.AxialView.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteAxialViewImpl, ExecuteSwitchToAxialViewImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.CoronalView.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteCoronalViewImpl, ExecuteSwitchToCoronalViewImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.SagittalView.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteSagittalViewImpl, ExecuteSwitchToSagittalViewImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.VRCommands.SVR.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteVRColorViewImpl, ExecuteSwitchToVRColorViewImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.VRCommands.MIP.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteVRMIPViewImpl, ExecuteSwitchToVRMIPViewImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.DisplayOriginalSeries.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteDisplayOriginalSeriesImpl, ExecuteDisplayOriginalImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.MprRange.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteMprRangeImpl, ExecuteMprRangeImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.StartMprRange.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteStartMprRangeImpl, ExecuteStartMprRangeImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.EndMprRange.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteEndMprRangeImpl, ExecuteEndMprRangeImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.ClearMprRange.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteClearMprRangeImpl, ExecuteClearMprRangeImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.SaveDerivedSeries.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteSaveDerivedSeriesImpl, ExecuteSaveDerivedSeriesImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.ShowSaveDerivedSeriesStatus.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecuteShowSaveDerivedSeriesStatusImpl, ExecuteShowSaveDerivedSeriesStatusImpl));
            _bindings3DMPRMenu.Add(Valvaren.Hrs.Input.MprCommands.ResetMpr.Id, new KeyValuePair<Func<IViewContext, CanExecuteRoutedEventArgs, bool>, System.Action<IViewContext, ExecutedRoutedEventArgs>>(CanExecutResetMprImpl, ExecuteResetMprImpl));
        }
        #endregion CommandBindings

        private static readonly ILog _Log = LogManager.GetLogger(typeof(Mpr3dCmdsHandler));
    }
}
