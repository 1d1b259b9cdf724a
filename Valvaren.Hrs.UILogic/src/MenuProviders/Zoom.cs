/*
 * Builds a fresh WPF menu tree of zoom actions each time it is asked, and describes itself to menu
 * hosts through the `IMenuProvider` properties. The instance `GetMenu` targets the currently
 * active view, while the static overload lets a caller name the view. Both paths end in
 * `GetMenuHelper`, which adds items in a fixed order, with separators between groups. Nearly every
 * command item gets the chosen view context as its `CommandParameter`, so the shared
 * `ZoomPanCommands` and `ImageViewportCommands` act on that view. The only state shared across
 * calls is the static menu identifier.
 */
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    /// <summary>
    /// Builds the <see cref="MenuItem"/> for the zoom menu.
    /// </summary>
    public sealed class Zoom : IMenuProvider
    {
        /// <summary>
        /// Builds the menu item for the Zoom menu.
        /// </summary>
        /// <returns>
        /// A menu item that has the zoom operations for the active view.
        /// </returns>
        public object GetMenu()
        {
            // The active view context is read once, when the menu is built, so the items stay
            // bound to that view even if another view becomes active while the menu is open.
            return Zoom.GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        /// <summary>
        /// Lets a caller build the menu for a given view instead of the active one; the context is
        /// forwarded unchanged.
        /// </summary>
        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        /// <summary>
        /// The context is not checked. If it is null, each command item gets null as its parameter,
        /// and both `is IViewContextSpr` tests come out false. That disables the two SPR-only items
        /// and selects the non-SPR header for the auxiliary entry.
        /// </summary>
        public static object GetMenuHelper(IViewContext viewContext)
        {
            MenuItem zoomMenu = new MenuItem();
            // Uses the same localized string that `DisplayName` returns, so the submenu header and
            // the provider's display name match.
            zoomMenu.Header = Localized._zoomMenuName;

            //Interactive command at top
            MenuItem menuItem = new MenuItem();
            menuItem.Header = Localized._interactiveCommandText;
            menuItem.Command = ZoomPanCommands.ShowZoomPanelforActiveViewport;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //separator
            zoomMenu.Items.Add(new Separator());

            //Zoom in
            menuItem = new MenuItem();
            menuItem.Header = Localized._zoomInText;
            menuItem.Command = ZoomPanCommands.ZoomIn;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //Zoom out
            menuItem = new MenuItem();
            menuItem.Header = Localized._zoomOutText;
            menuItem.Command = ZoomPanCommands.ZoomOut;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //separator
            zoomMenu.Items.Add(new Separator());

            //Zoom to fit
            menuItem = new MenuItem();
            // From here the header comes from the command's own `Text` rather than from
            // `Localized`, so the label follows whatever text the command carries.
            menuItem.Header = ZoomPanCommands.ZoomToFit.Text;
            menuItem.Command = ZoomPanCommands.ZoomToFit;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Command = ZoomPanCommands.ZoomToFitAnatomyAllInScope;
            menuItem.Header = ZoomPanCommands.ZoomToFitAnatomyAllInScope.Text;
            menuItem.CommandParameter = viewContext;
            // Enablement is fixed from the context type when the menu is built. A `false` keeps
            // the item disabled whatever the command's `CanExecute` reports, while `true` leaves
            // `CanExecute` in control.
            menuItem.IsEnabled = viewContext is IViewContextSpr;
            zoomMenu.Items.Add(menuItem);

            //Life size
            menuItem = new MenuItem();
            menuItem.Header = ZoomPanCommands.LifeSize.Text;
            menuItem.Command = ZoomPanCommands.LifeSize;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //Match ROI
            menuItem = new MenuItem();
            menuItem.Header = ZoomPanCommands.MatchROI.Text;
            menuItem.Command = ZoomPanCommands.MatchROI;
            menuItem.CommandParameter = viewContext;
            // Uses the same SPR-only rule as the anatomy fit item above, so both appear disabled
            // for any other kind of view.
            menuItem.IsEnabled = viewContext is IViewContextSpr;
            zoomMenu.Items.Add(menuItem);
            
            //Zoom 50%
            menuItem = new MenuItem();
            menuItem.Header = ZoomPanCommands.Zoom50.Text;
            menuItem.Command = ZoomPanCommands.Zoom50;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //Zoom 100%
            menuItem = new MenuItem();
            menuItem.Header = ZoomPanCommands.Zoom100.Text;
            menuItem.Command = ZoomPanCommands.Zoom100;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //Zoom 200%
            menuItem = new MenuItem();
            menuItem.Header = ZoomPanCommands.Zoom200.Text;
            menuItem.Command = ZoomPanCommands.Zoom200;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //separator
            zoomMenu.Items.Add(new Separator());

            //Zoom Window 1 - graphics
            menuItem = new MenuItem();
            // This and the auxiliary zoom window item use `ImageViewportCommands` rather than
            // `ZoomPanCommands`, though they still pass the same view context.
            menuItem.Header = Localized._zoomWindowText;
            menuItem.Command = ImageViewportCommands.DisplayZoomWindow1;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //Survey Window - disabled
            menuItem = new MenuItem();
            menuItem.Header = Localized._surveyWindowText;
            // No command is attached, so the item shows its text and is always disabled; the
            // auxiliary survey item below is built the same way.
            menuItem.IsEnabled = false;
            zoomMenu.Items.Add(menuItem);

            //Display a floating zoom window 
            menuItem = new MenuItem();
            menuItem.Header = Localized._advancedZoomInFloatingWnd;
            menuItem.Command = ZoomPanCommands.AdvancedZoomInFloatingWindow;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //Zoom window - auxiliary
            menuItem = new MenuItem();
            menuItem.Header = Localized._zoomWindowAuxText;
            menuItem.Command = ImageViewportCommands.DisplayZoomWindowonAuxiliaryScreen1;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //survey window - auxiliary
            menuItem = new MenuItem();
            menuItem.Header = Localized._surveyWindowAuxText;
            menuItem.IsEnabled = false;
            zoomMenu.Items.Add(menuItem);

            //Display on auxiliary
            menuItem = new MenuItem();
            // Only the label depends on the view type; the command is the same either way. For
            // example, an SPR context shows `_sprZoomOnAuxiliaryWnd`, and any other context shows
            // `_advancedZoomOnAuxiliaryWnd`.
            menuItem.Header = viewContext is IViewContextSpr
                                  ? Localized._sprZoomOnAuxiliaryWnd
                                  : Localized._advancedZoomOnAuxiliaryWnd;

            menuItem.Command = ZoomPanCommands.AdvancedZoomOnAuxiliaryScreen;
            menuItem.CommandParameter = viewContext;
            zoomMenu.Items.Add(menuItem);

            //separator
            zoomMenu.Items.Add(new Separator());

            //Calibrate Monitor
            menuItem = new MenuItem();
            menuItem.Header = Localized._calibrateMonitorText;
            // No `CommandParameter` is set, so this command receives null instead of the view
            // context; calibration is not tied to a view.
            menuItem.Command = ZoomPanCommands.DisplayCalibratemonitorsDialog;
            zoomMenu.Items.Add(menuItem);

            return zoomMenu;
        }

        /// <summary>
        /// Gets the icon name.
        /// </summary>
        /// <value>The icon name.</value>
        /// <seealso cref="IMenuProvider.IconName"/>
        public string IconName
        {
            // A fixed key that the menu host resolves to an icon; it does not depend on the view.
            get { return "zoom"; }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        /// <seealso cref="IMenuProvider.DisplayName"/>
        public string DisplayName
        {
            get { return Localized._zoomMenuName; }
        }

        /// <summary>
        /// Returns the identifier of this menu provider
        /// </summary>
        /// <seealso cref="Valvaren.Hrs.UILogic.MenuProviders.IMenuProvider.Id"/>
        public System.Guid Id
        {
            // Returns the static identifier, so every instance of this provider reports the same
            // id.
            get { return _menuId; }
        }

        /// <summary>
        /// ZOOM menu applies to all view types.
        /// </summary>
        /// <seealso cref="IMenuProvider.ViewType"/>
        public System.Type ViewType
        {
            get { return null; }
        }

        /// <summary>
        /// Menu displays both in toolbar and main menu
        /// </summary>
        /// <seealso cref="IMenuProvider.Mode"/>
        public MenuProviderModes Mode
        {
            get { return MenuProviderModes.All; }
        }

        /// <summary>
        /// Parsed once when the type is initialized and shared by all instances. Changing it
        /// changes the provider's identity for any host that looks menus up by id.
        /// </summary>
        static System.Guid _menuId = new System.Guid("7805D4A5-D070-4634-9BBC-01767A708D97");
    }
}
