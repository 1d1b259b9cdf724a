/*
 * Supplies the flag toggle as one context-menu item: the instance GetMenu passes the active view
 * context and the static overload passes a caller's, both to GetMenuHelper, which binds
 * FlagCommands.ToggleFlagStatus to that context. A null ViewType and the context-menu mode make
 * MenuManager list it for all views.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    /// <summary>
    /// A single context-menu item that toggles the flag status of the given view context.
    /// </summary>
    public sealed class Flag : IMenuProvider
    {
        private static Guid _menuId = new Guid("2E308DC4-597F-4a21-922D-35A712F689FA");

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
            // A new item with no sub-items and no IsEnabled setting is made on each call; a null
            // context is passed through as the CommandParameter.
            return new MenuItem()
                       {
                           Header = Localized._toggleFlagStatusText,
                           Command = FlagCommands.ToggleFlagStatus,
                           CommandParameter = viewContext
                       };
        }

        public Guid Id
        {
            get { return _menuId; }
        }

        public string DisplayName
        {
            // The display name uses a different localized string from the menu header,
            // _toggleFlagStatusText.
            get { return Localized._toggleFlagStatusName; }
        }

        public string IconName
        {
            get { return "flag"; }
        }

        public Type ViewType
        {
            get { return null; }
        }

        public MenuProviderModes Mode
        {
            // Without the prefs flag, MenuManager leaves this provider out of the Hrs preference
            // list.
            get { return MenuProviderModes.ShowInHrsContextMenu; }
        }

        #endregion
    }
}
