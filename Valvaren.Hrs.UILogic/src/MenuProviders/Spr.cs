/*
 * Creates a single slab mode item that runs the slab toggle command on a view context, either the
 * active one through GetMenu or one passed to the static overload.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class Spr : IMenuProvider
    {
        private static Guid _menuId = new Guid("B7BD3571-1BA3-4511-9561-0E74E56A3CFF");

        public object GetMenu()
        {
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {            
            return GetMenuHelper(targetViewContext);
        }

        /// <summary>
        /// IsChecked is fixed at true instead of being read from the context, so the item shows the
        /// same check state whatever the current slab mode. Nothing here sets IsCheckable.
        /// </summary>
        public static object GetMenuHelper(IViewContext viewContext)
        {
            // Toggle Slab.            
            return new MenuItem
            {
                Header = Localized._slabModeText,
                IsChecked = true,
                Command = SprCommands.ToggleSlabMode,
                CommandParameter = viewContext
            };            
        }

        public Guid Id => _menuId;

        public string DisplayName => Localized._slabModeText;

        public string IconName => "spr";

        public Type ViewType => typeof(ViewContextSpr);

        public MenuProviderModes Mode => MenuProviderModes.ActiveViewMenu;
    }
}
