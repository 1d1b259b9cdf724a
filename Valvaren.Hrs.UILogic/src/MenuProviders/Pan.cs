/*
 * Returns a single item, not a submenu, that runs the command to show the pan panel with the view
 * context as its parameter. GetMenu uses the active view context; the static overload lets a
 * caller supply one.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class Pan : IMenuProvider
    {
        private static Guid _menuId = new Guid("25642D07-81E6-4d3d-B074-25905726B683");
        

        public object GetMenu()
        {
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        /// <summary>
        /// Makes no type checks, so every context, null included, gets the same enabled item.
        /// </summary>
        public static object GetMenuHelper(IViewContext viewContext)
        {
            // Pan menu.
            return new MenuItem
            {
                Header = Localized._panMenuName,
                Command = ZoomPanCommands.ShowPanPanelforActiveViewport,
                CommandParameter = viewContext
            };
        }

        public Guid Id => _menuId;

        public string DisplayName => Localized._panMenuName;

        public string IconName => "pan";

        public Type ViewType => null;

        public MenuProviderModes Mode => MenuProviderModes.ActiveViewMenu;
    }
}
