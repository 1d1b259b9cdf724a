/*
 * Enables and runs two routed commands that add views to, or remove them from, the active display
 * protocol's set of linked views. Both commands are bound on the global command target and share
 * one can-execute handler and one execute handler, which tell them apart by the routed command.
 * Each handler takes its target view from the command parameter, or from the focused view when the
 * parameter is not a view context. Executing acts on the target's whole socket group and stores
 * the result by replacing the linked-views value with a new collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    internal class LinkCommandsHandler
    {
        public LinkCommandsHandler()
        {


            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(
                    Input.LinkCommands.LinkSequence,
                    LinkUnlinkSequence,
                    CanLinkUnlinkSequence));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(
                    Input.LinkCommands.UnlinkSequence,
                    LinkUnlinkSequence,
                    CanLinkUnlinkSequence));
        }

        private static void CanLinkUnlinkSequence(
            object sender,
            CanExecuteRoutedEventArgs e)
        {
            IViewContext targetviewContext = ((e.Parameter as IViewContext)
                ?? FocusViewProvider.FocusViewContext);

            if (targetviewContext == null)
            {
                // With no target view the event is left unhandled so routing can continue, and
                // CanExecute keeps its default of false.
                e.Handled = false;
                return;
            }

            DisplayProtocol displayProtocol =
                PresentationModel.Root.GetRoot().ActiveDisplayProtocol;
            bool isAlreadyLinked = displayProtocol.LinkedViews.Value.LinkedViews.Contains(targetviewContext);
            bool val = true;

            // Link is enabled only for a target that is not yet linked, and unlink only for one
            // that is already linked; this checks the target alone, not the rest of its socket
            // group.
            if (e.Command == Input.LinkCommands.LinkSequence)
            {
                val = !isAlreadyLinked;
            }
            else if (e.Command == Input.LinkCommands.UnlinkSequence)
            {
                val = isAlreadyLinked;
            }

            e.CanExecute = val;
            e.Handled = true;
        }

        private static void LinkUnlinkSequence(
            object sender,
            ExecutedRoutedEventArgs e)
        {
			// unlink or link view context to the linked views collection

            IViewContext targetviewContext = e.Parameter as IViewContext
                ?? FocusViewProvider.FocusViewContext;

            if (targetviewContext == null)
            {
                return;
            }

            DisplayProtocol activeDisplayProtocol =
                PresentationModel.Root.GetRoot().ActiveDisplayProtocol;

            // Finds the first socket group, across all clinical applications, that holds a socket
            // showing the target view; when there is none, only the target itself is linked or
            // unlinked.
            IViewContextSocketGroup socketGroup =
                (from app in activeDisplayProtocol.ClinicalApplications
                 from socketgroup in app.SocketGroups
                 from socket in socketgroup.Sockets
                 where socket.ViewContext == targetviewContext
                 select socketgroup).FirstOrDefault();

            List<IViewContext> viewContextsToSync;

            if (socketGroup != null)
            {
                // Sockets with no view context are skipped, so null never enters the linked set.
                viewContextsToSync =
                    (from socket in socketGroup.Sockets
                     where socket.ViewContext != null
                     select socket.ViewContext).ToList();
            }
            else
            {
                viewContextsToSync =
                    new List<IViewContext>(1);
                viewContextsToSync.Add(targetviewContext);
            }

            LinkedViewsCollection currentLinkedViews =
                activeDisplayProtocol.LinkedViews.Value;

            if (e.Command == Input.LinkCommands.LinkSequence)
            {
                // Union keeps the current order, appends new views and drops duplicates; e.g.
                // linked {A, B} with group {B, C} becomes {A, B, C}, and the target is passed
                // along with the new collection.
                if (!viewContextsToSync.All(viewContext => currentLinkedViews.LinkedViews.Contains(viewContext)))
                {
                    List<IViewContext> updatedViewContexts =
                        currentLinkedViews.LinkedViews.Union(viewContextsToSync).ToList();

                    activeDisplayProtocol.LinkedViews.Value =
                        new LinkedViewsCollection(updatedViewContexts, targetviewContext);
                }
            }
            else if (e.Command == Input.LinkCommands.UnlinkSequence)
            {
				// Except removes every member of the group; e.g. linked {A, B, C} with group {B,
				// C} leaves {A}. Nothing is assigned when no member was linked.
				if (viewContextsToSync.Any(viewContext => currentLinkedViews.LinkedViews.Contains(viewContext)))
				{

					IEnumerable<IViewContext> updatedViewContexts = currentLinkedViews.LinkedViews.Except(
						viewContextsToSync);
					activeDisplayProtocol.LinkedViews.Value =
						new LinkedViewsCollection(updatedViewContexts);
				}
            }
            else
            {
                // The bindings route only the two registered commands here, so any other command
                // is treated as an error.
                throw new InvalidOperationException("Called with invalid command");
            }

			e.Handled = true;
        }
    }
}
