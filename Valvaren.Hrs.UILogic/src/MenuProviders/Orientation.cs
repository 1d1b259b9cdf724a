/*
 * Builds the orientation menu with counterclockwise and clockwise rotation and horizontal and
 * vertical flips, each bound to the given view context. GetMenu uses the active view context, and
 * the static overload takes one from the caller; both go through GetMenuHelper. For a volume
 * rendering context the top-level item is disabled, although its children are still built and
 * attached.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class Orientation : IMenuProvider
    {
        private static Guid _menuId = new Guid("B372CDCF-1F78-4937-BAA0-2ADBB9DC01D5");

        public object GetMenu()
        {
            // Reads the active view context each time the menu is requested.
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        public static object GetMenuHelper(IViewContext viewContext)
        {
            // Orientatation menu.            
            var item = new MenuItem
            {
                Header = Localized._orientationMenuName
            };

	    // A context implementing IViewContextVR disables the top item, which keeps the rotate and
	    // flip entries out of reach for that view. Any other context, including null, leaves the
	    // item enabled.
	    var volumeView = viewContext as IViewContextVR;
	    if (volumeView != null)
            {
                item.IsEnabled = false;
            }

	    // Rotation.
            var subitem = new MenuItem
            {
                Header = Localized._rotateCounterClockwiseText,
                Command = OrientationCommands.RotateCounterClockwise,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);

            subitem = new MenuItem
            {
                Header = Localized._rotateClockwiseText,
                Command = OrientationCommands.RotateClockwise,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);

            // Separates the rotation pair from the flip pair.
            item.Items.Add(new Separator());

            // Flipping.
            subitem = new MenuItem
            {
                Header = Localized._flipHorizontalText,
                Command = OrientationCommands.FlipHorizontally,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);

            subitem = new MenuItem
            {
                Header = Localized._flipVerticalText,
                Command = OrientationCommands.FlipVertically,
                CommandParameter = viewContext
            };
            item.Items.Add(subitem);
            
            return item;
        }

        public Guid Id => _menuId;

        public string DisplayName => Localized._orientationMenuName;

        public string IconName => "reorient";

        public Type ViewType => null;

        public MenuProviderModes Mode => MenuProviderModes.ActiveViewMenu;
    }
}
