/*
 * Builds the screen layout menu as a WPF MenuItem with two children. The first is a disabled title
 * row and the second runs the 1x1 layout command. GetMenu creates a new menu tree on each call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Valvaren.Hrs.Input;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public sealed class Layout : IMenuProvider
    {
        private static Guid _menuId = new Guid("56D79612-FA26-4195-9BE5-CCF02B798ECF");

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public object GetMenu()
        {
            // Screen Layout menu.            
            var item = new MenuItem
            {
                Header = Localized._layoutMenuName
            };

            // Text of title.
            var subitem = new MenuItem
            {
                Header = Localized._viewportLayoutMenuName,
                IsEnabled = false
            };
            // The title row is disabled so it reads as a heading that cannot be clicked. It is
            // added first so it sits above the command.
            item.Items.Add(subitem);

            // Run 1x1 Screen Layout command.
            subitem = new MenuItem
            {
                Header = Localized._screenLayoutMenuName,
                Command = LayoutCommands.ChangeImageLayout1
            };
            // No CommandParameter is set, so the command is invoked with a null parameter, not a
            // view context.
            item.Items.Add(subitem);

            return item;
        }

        public Guid Id => _menuId;

        public string DisplayName => string.Empty;

        public string IconName => string.Empty;

        public Type ViewType => null;

        public MenuProviderModes Mode => MenuProviderModes.ActiveViewMenu;
    }
}
