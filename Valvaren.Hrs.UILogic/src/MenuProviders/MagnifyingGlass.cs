/*
 * Supplies one context menu item that raises Launchmagnifyingglass1 for either a given view
 * context or the active one.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class MagnifyingGlass : IMenuProvider
    {
        private static Guid _menuId = new Guid("17646415-3DC1-47c4-87FC-259A8D0182C0");

        #region IMenu Members

        /// <summary>
        /// get menu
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
        /// get menu item
        /// </summary>
        public static object GetMenuHelper(IViewContext viewContext)
        {
            // MagnifyingGlassCommandsHandler binds this command globally and always reports it as
            // executable. When it runs, the command is forwarded only if some view context of the
            // active stage holds a sequence value.
            return new MenuItem()
            {
                Header = Localized._magnifyingGlassMenu,
                Command = MagnifyingGlassCommands.Launchmagnifyingglass1,
                CommandParameter = viewContext
            };
        }

        public Guid Id
        {
            get { return _menuId; }
        }

        public string DisplayName
        {
            get { return Localized._magnifyingGlassMenu; }
        }

        public string IconName
        {
            get { return ""; }
        }

        public Type ViewType
        {
            get { return null; }
        }


        /// <summary>
        /// With a null ViewType and this mode, MenuManager adds the provider only to the all-views
        /// context menu list.
        /// </summary>
        public MenuProviderModes Mode
        {
            get
            {
                return MenuProviderModes.ShowInHrsContextMenu;
            }
        }

        #endregion
    }
}
