/*
 * Builds the context menu entry for starting a new group. It is a parent item with three MPR
 * orientation commands, then a separator, then two VR commands, and each item gets the target view
 * context as its parameter. The parameterless GetMenu uses the active view context, and the static
 * overload takes one explicitly. MenuManager lists this provider for all views and also among the
 * Hrs preference context menu providers.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class MprNewGroup : IMenuProvider
    {
        private static Guid _menuId = new Guid("870C9DF5-7FB0-46cf-97B5-1057A9CAF2F1");

        #region IMenu Members

        public object GetMenu()
        {
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        public static object GetMenuHelper(IViewContext viewContext)
        {
            MenuItem topItem = new MenuItem();
            topItem.Header = Localized.MPR3DNewGroupMenuName;
            // A view context that already implements IViewContextSequence gets a disabled top
            // item, which also closes off its submenu. A null context fails the type test, so in
            // that case the item stays enabled.
            bool sequenceViewContext = viewContext is IViewContextSequence;
            if (sequenceViewContext)
            {
                topItem.IsEnabled = false;
            }

            MenuItem subItem = new MenuItem();
            subItem.Header = Localized._axialNewGroupCommandText;
            subItem.Command = MprCommands.AxialNewGroup;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._coronalNewGroupCommandText;
            subItem.Command = MprCommands.CoronalNewGroup;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._sagittalNewGroupCommandText;
            subItem.Command = MprCommands.SagittalNewGroup;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            topItem.Items.Add(new Separator());

            subItem = new MenuItem();
            subItem.Header = Localized._vrColorNewGroupCommandText;
            subItem.Command = VRCommands.SVRNewGroup;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._vrMipNewGroupCommandText;
            subItem.Command = VRCommands.MIPNewGroup;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            return topItem;
        }

        public Guid Id
        {
            get { return _menuId; }
        }

        /// <summary>
        /// The display name comes from VRSettingsName, which is not the MPR3DNewGroupMenuName used
        /// as the menu header.
        /// </summary>
        public string DisplayName
        {
            get { return Localized.VRSettingsName; }
        }

        public string IconName
        {
            get { return ""; }
        }

        public Type ViewType
        {
            get { return null; }
        }

        public MenuProviderModes Mode
        {
            // ShowInHrsPrefs makes MenuManager also add this provider to HrsContextMenuProviders.
            // There it is paired with true, because ViewType is null.
            get { return MenuProviderModes.ShowInHrsContextMenu | MenuProviderModes.ShowInHrsPrefs; }
        }

        #endregion
    }
}
