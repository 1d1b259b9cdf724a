/*
 * Builds a WPF menu headed by the localized quadrant-zoom name, with four sub-items: next
 * quadrant, previous quadrant, image map display, and exit. Each sub-item binds one
 * ZoomPanCommands command and takes the view context as its command parameter. The instance
 * GetMenu uses the context from ActiveViewProvider, while the static overload takes one chosen by
 * the caller. Both go through GetMenuHelper, which builds a fresh menu on every call. The
 * remaining properties describe the provider: a fixed Id, display and icon names, no view type,
 * and the active-view menu mode.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    /// <summary>
    /// Supplies the quadrant-zoom commands for a view.
    /// </summary>
    public sealed class QuadrantZoom : IMenuProvider
    {
        /// <summary>
        /// The GUID is parsed from a constant string, so Id returns the same value on every run.
        /// </summary>
        private static Guid _menuId = new Guid("8E60C44F-9AD3-4170-AEB8-09434B3475C0");

        public object GetMenu()
        {
            // The active context is read when the menu is built, so the items keep targeting that
            // view even if another view becomes active later.
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        /// <summary>
        /// The context is not checked for null; a null value is passed unchanged as every
        /// sub-item's command parameter.
        /// </summary>
        public static object GetMenuHelper(IViewContext viewContext)
        {
            // Quadrant menu.            
            var item = new MenuItem
            {
                Header = Localized._quadrantZoomMenuName,
                IsEnabled = true
            };

            // Show Next Quadrant.
            var subitem = new MenuItem
            {
                Header = Localized._showNextQuadrantZoomCommandText,
                Command = ZoomPanCommands.ShowNextQuadrant,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);

            // Show Previous Quadrant.
            subitem = new MenuItem
            {
                Header = Localized._showPreviousQuadrantZoomCommandText,
                Command = ZoomPanCommands.ShowPreviousQuadrant,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);

            //Display quadrant zoom image map.
            subitem = new MenuItem
            {
                Header = Localized._displayQuadrantZoomImageMapCommandText,
                Command = ZoomPanCommands.Displayquadrantzoomimagemap,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);

            // Exit Quadrant.
            subitem = new MenuItem
            {
                Header = Localized._exitQuadrantZoomCommandText,
                Command = ZoomPanCommands.ExitQuadrantZoom,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);

            // The parent item comes back typed as object, with its sub-items in the order they
            // were added.
            return item;
        }

        public Guid Id => _menuId;

        public string DisplayName => Localized._quadrantZoomMenuName;

        public string IconName => "quadzoom";

        public Type ViewType => null;

        public MenuProviderModes Mode => MenuProviderModes.ActiveViewMenu;
    }
}
