/*
 * Builds the Link context menu entry as a new WPF menu tree whose items raise LinkCommands with
 * the target view context as their parameter. The parameterless GetMenu uses the active view
 * context, and the static overload takes one explicitly; both go through GetMenuHelper. Because
 * ViewType is null, MenuManager places this provider among the context menu providers shared by
 * all views.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class Link : IMenuProvider
    {
        /// <summary>
        /// MenuManager rejects a provider whose Id is Guid.Empty, so this fixed value is what lets
        /// registration succeed.
        /// </summary>
        private static Guid _menuId = new Guid("6FE81926-063D-496c-90A7-17F259B93702");

        #region IMenu Members

        /// <summary>
        /// The active view context is read when the menu is built, so the items target whichever
        /// view is active at that moment.
        /// </summary>
        public object GetMenu()
        {
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        /// <summary>
        /// Each call creates new MenuItem objects, since a WPF element can have only one parent.
        /// The order is Unlink, Unlink All, separator, Link, Link All, separator, Register,
        /// separator, then a Remove Registration submenu.
        /// </summary>
        public static object GetMenuHelper(IViewContext viewContext)
        {
            // Create menu.
            MenuItem menuLink = new MenuItem();

            menuLink.Header = Localized._linkMenuName;

            // Add Unlink sub-menu.
            MenuItem subMenu = new MenuItem();
            subMenu.Header = Localized._unlinkText;
            subMenu.Command = LinkCommands.UnlinkSequence;
            subMenu.CommandParameter = viewContext;
            menuLink.Items.Add(subMenu);

            // Add Unlink All sub-menu.
            subMenu = new MenuItem();
            // Both All items take their header from the command's Text instead of from Localized.
            subMenu.Header = LinkCommands.UnlinkAll.Text;
            subMenu.Command = LinkCommands.UnlinkAll;
            subMenu.CommandParameter = viewContext;
            menuLink.Items.Add(subMenu);

            menuLink.Items.Add(new Separator());

            // Add Link sub-menu.
            subMenu = new MenuItem();
            subMenu.Header = Localized._linkText;
            subMenu.Command = LinkCommands.LinkSequence;
            subMenu.CommandParameter = viewContext;
            menuLink.Items.Add(subMenu);

            // Add Link All sub-menu.
            subMenu = new MenuItem();
            subMenu.Header = LinkCommands.LinkAll.Text;
            subMenu.Command = LinkCommands.LinkAll;
            subMenu.CommandParameter = viewContext;
            menuLink.Items.Add(subMenu);

            menuLink.Items.Add(new Separator());
            //Add Register (Calculate) sub-menu.
            subMenu = new MenuItem();
            subMenu.Header = Localized._registerUsingMprCrosshairsText;
            subMenu.Command = LinkCommands.QuickRegistration;
            subMenu.CommandParameter = viewContext;
            menuLink.Items.Add(subMenu);

            //Add Remove Registration Sub-menu
            menuLink.Items.Add(new Separator());
            MenuItem removeRegistration = new MenuItem();
            removeRegistration.Header = Localized._removeRegistrationText;
            menuLink.Items.Add(removeRegistration);
            // The parent item gets no parameter. Its command is a group of its two child commands
            // set to AnyCanExecute.
            RoutedCommandGroup registrationGroup = new RoutedCommandGroup();
            registrationGroup.CanExecuteMode = CanExecuteMode.AnyCanExecute;
            registrationGroup.Commands.Add(LinkCommands.RemoveActiveSeriesRegistration);
            registrationGroup.Commands.Add(LinkCommands.RemoveAllRegistration);
            removeRegistration.Command = registrationGroup;

            //Add Remove Registration Of Active Series Sub-Menu
            subMenu = new MenuItem();
            subMenu.Header = Localized._activeMPRGroupRegistrationText;
            subMenu.Command = LinkCommands.RemoveActiveSeriesRegistration;
            subMenu.CommandParameter = viewContext;
            removeRegistration.Items.Add(subMenu);

            //Add Remove All registration Sub-menu
            subMenu = new MenuItem();
            // This is the only item that sets no CommandParameter, so its command receives null.
            subMenu.Header = Localized._allRegistrationText;
            subMenu.Command = LinkCommands.RemoveAllRegistration;
            removeRegistration.Items.Add(subMenu);

            return menuLink;
        }

        public Guid Id
        {
            get { return _menuId; }
        }

        public string DisplayName
        {
            get { return Localized._linkMenuName; }
        }

        public string IconName
        {
            get { return "link"; }
        }

        public Type ViewType
        {
            get { return null; }
        }

        public MenuProviderModes Mode
        {
            // Only context menu mode is set, so MenuManager keeps this provider out of the toolbar
            // lists and out of HrsContextMenuProviders.
            get { return MenuProviderModes.ShowInHrsContextMenu; }
        }

        #endregion
    }
}
