/*
 * Supplies a plain menu separator as a provider so that a divider can be placed among other
 * entries. Each GetMenu call returns a new Separator.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class SeparatorP : IMenuProvider
    {
        private static Guid _menuId = new Guid("DD8F912D-0BFD-444F-92E5-018BC410A46B");

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public object GetMenu()
        {
            return new Separator();
        }

        public Guid Id => _menuId;

        /// <summary>
        /// The display name is localized, while the icon name is left empty.
        /// </summary>
        public string DisplayName => Localized._menuItemSeparator;

        public string IconName => string.Empty;

        public Type ViewType => null;

        public MenuProviderModes Mode => MenuProviderModes.ActiveViewMenu;
    }
}
