/*
 * Builds the text overlay submenu: three checkable text modes (full, minimal, none), then toggles
 * for annotations, the scale indicator and the MG navigation indicator. Check marks are taken when
 * the menu is built, from the context's TextMode, ShowAnnotationOverlay and
 * ShowScaleIndicatorOverlay values and from the application overlay settings. The instance GetMenu
 * returns null when there is no active view or IsView2D is true. The static overload skips that
 * test and goes straight to GetMenuHelper.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Configuration;


namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class Overlays : IMenuProvider
    {
        private static Guid _menuId = new Guid("2892363E-4325-4957-AD83-74A0B41474B1");

        public object GetMenu()
        {
            // These active view checks run only on this path. A caller of the static overload gets
            // a menu for any context that supports text overlays.
            if (!ActiveViewProvider.HasActiveView || ActiveViewProvider.IsView2D)
            {
                return null;
            }

            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        public static object GetMenuHelper(IViewContext viewContext)
	{
            // Text Mode.
            bool fullChecked = false;
            bool minChecked = false;
            bool noneChecked = false;
            var textMode = new MenuItem
            {
                Header = Localized._toggleTextModeName
            };
            
            // A context that does not implement IContextTextOverlay, including a null context,
            // yields null instead of a menu.
            var viewContextText = viewContext as IContextTextOverlay;
            if (viewContextText == null)
            {
                return null;
            }

            // At most one of the three flags is set. A TextMode value other than Full, Minimal or
            // None leaves all three mode items unchecked.
            if (viewContextText.TextMode.Value == TextOverlaysMode.Full)
            {
                fullChecked = true;
            }
            else if (viewContextText.TextMode.Value == TextOverlaysMode.Minimal)
            {
                minChecked = true;
            }
            else if (viewContextText.TextMode.Value == TextOverlaysMode.None)
            {
                noneChecked = true;
            }

            // Every item in this menu passes a null CommandParameter, so unlike the other
            // providers these commands do not receive the view context.
            var fullTextMode = new MenuItem
            {
                Header = Localized._fullTextModeText,
                Command = OverlaysCommands.FullMode,
                CommandParameter = null,
                IsCheckable = true,
                IsChecked = fullChecked
            };
            textMode.Items.Add(fullTextMode);

            var minTextMode = new MenuItem
            {
                Header = Localized._minTextModeText,
                Command = OverlaysCommands.MinMode,
                CommandParameter = null,
                IsCheckable = true,
                IsChecked = minChecked
            };
            textMode.Items.Add(minTextMode);

            var noneTextMode = new MenuItem
            {
                Header = Localized._noneTextModeText,
                Command = OverlaysCommands.NoneMode,
                CommandParameter = null,
                IsCheckable = true,
                IsChecked = noneChecked
            };
            textMode.Items.Add(noneTextMode);

            textMode.Items.Add(new Separator());

            var overlayAnnotation = new MenuItem
            {
                Header = Localized._showAnnotation,
                Command = OverlaysCommands.ShowAnnotation,
                CommandParameter = null,
                IsCheckable = true,
                IsChecked = viewContextText.ShowAnnotationOverlay.Value
            };
            textMode.Items.Add(overlayAnnotation);

            var scaleAnnotation = new MenuItem
            {
                Header = Localized._showScale,
                Command = OverlaysCommands.ShowScale,
                CommandParameter = null,
                IsCheckable = true,
                IsChecked = viewContextText.ShowScaleIndicatorOverlay.Value
            };
            textMode.Items.Add(scaleAnnotation);

            // This check mark comes from the global application settings, not from the view
            // context, so it is the same whichever view the menu is built for.
            var showMGNavIndicator = new MenuItem
            {
                Header = Localized._showMGNavigationIndicator,
                Command = OverlaysCommands.ToggleMGNavigationIndicator,
                CommandParameter = null,
                IsCheckable = true,
                IsChecked = ApplicationSettings.Instance.OverlaysSettings.ShowMGNavigationIndicator
            };
            textMode.Items.Add(showMGNavIndicator);
            
            return textMode;
        }

        public Guid Id => _menuId;

        public string DisplayName => Localized._toggleTextModeText;

        public string IconName => "overlay";

        public Type ViewType => null;

        public MenuProviderModes Mode => MenuProviderModes.ActiveViewMenu;
    }
}
