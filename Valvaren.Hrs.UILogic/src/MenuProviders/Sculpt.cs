/*
 * Creates one item that activates the sculpt annotation tool for a view context. The item is
 * always built and bound to the context, but it is hidden unless the context implements
 * IViewContextVR.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;


namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class Sculpt : IMenuProvider
    {
        private static Guid _menuId = new Guid("05F7DEC1-43BC-4ffd-947E-AEE9090AF6D0");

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
            var item = new MenuItem();

            var viewContextVr = viewContext as IViewContextVR;
            if (viewContextVr == null)
            {
                // Hidden, not Collapsed, so the item keeps its space in the menu layout while it
                // is invisible. A null context is hidden as well.
                item.Visibility = Visibility.Hidden;
            }

            item.Header = Localized.SculptToolMenuName;
            item.Command = AnnotationsCommands.ActivateSculpt;
            item.CommandParameter = viewContext;

            return item;
        }

        public Guid Id => _menuId;

        public string DisplayName => Localized.VRSettingsName;

        public string IconName => string.Empty;

        /// <summary>
        /// Returns the concrete VR view context type, whereas most other providers here return
        /// null.
        /// </summary>
        public Type ViewType => typeof(ViewContextVR);

        public MenuProviderModes Mode => MenuProviderModes.OverlayMenu | MenuProviderModes.ActiveViewMenu;
    }
}
