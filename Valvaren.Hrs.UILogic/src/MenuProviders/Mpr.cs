/*
 * Builds the MPR menu in groups separated by separators: the axial, coronal and sagittal plane
 * views, two volume rendering modes, original series display, a slab range submenu, saving derived
 * series, and a reset entry. The instance GetMenu uses the active view context, and the static
 * overload lets a caller target any context; both end in GetMenuHelper. GetMenuHelper passes that
 * same context as CommandParameter to every command item, so each command acts on that view. Only
 * two parts depend on the context's type: the slab range labels read IMprRange, and the reset
 * entry changes when the context is IViewContextVR.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    public sealed class Mpr : IMenuProvider
    {
        private static Guid _menuId = new Guid("CEB595F0-CE6A-48d3-B370-6364AFF42502");

        public object GetMenu()
        {
            // Reads the active view context at call time, so the menu targets whichever view is
            // active when it is requested.
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        public static object GetMenuHelper(IViewContext viewContext)
        {
            // Axial, Coronal and Sagittal
            var item = new MenuItem
            {
                Header = Localized.MPR3DMenuName
            };
            // Axial View
            var subitem = new MenuItem
            {
                Header = Localized._axialCommandText,
                Command = MprCommands.AxialView,
                CommandParameter = viewContext,
            };
            item.Items.Add(subitem);
            // Coronal View
            subitem = new MenuItem();
            subitem.Header = Localized._coronalCommandText;
            subitem.Command = MprCommands.CoronalView;
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);
            // Saggital View
            subitem = new MenuItem();
            subitem.Header = Localized._sagittalCommandText;
            subitem.Command = MprCommands.SagittalView;
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);

            // Separators close the plane view group here and, further down, the rendering,
            // original series, slab range and derived series groups.
            item.Items.Add(new Separator());
            // SVR
            subitem = new MenuItem();
            subitem.Header = Localized._vrColorCommandText;
            subitem.Command = VRCommands.SVR;
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);
            // MIP
            subitem = new MenuItem();
            subitem.Header = Localized._vrMipCommandText;
            subitem.Command = VRCommands.MIP;
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);

            item.Items.Add(new Separator());
            // Original Series
            subitem = new MenuItem();
            subitem.Header = Localized._displayOriginalSeriesMenuName;
            subitem.Command = MprCommands.DisplayOriginalSeries;
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);

            item.Items.Add(new Separator());

            //Slab Thickness
            var subitem2 = new MenuItem();
            subitem2.Header = Localized._mprRangeMarkerText;
            subitem2.Command = MprCommands.MprRange;
            subitem2.CommandParameter = viewContext;

            var startSlab = Localized._startMprRangeText;
            var endSlab = Localized._endMprRangeText;
            // The labels keep the generic start and end text when the context does not implement
            // IMprRange or RangeIsSet is false; a null context counts as not implementing it.
            var mprRange = viewContext as IMprRange;
            if (mprRange != null && mprRange.RangeIsSet)
            {
                // Start and End are shown plus one; for example, Start 0 and End 9 are formatted
                // as 1 and 10 in the two labels.
                startSlab = string.Format(CultureInfo.CurrentCulture, Localized._startMprRangeFormat, (mprRange.Start + 1));
                endSlab = string.Format(CultureInfo.CurrentCulture, Localized._endMprRangeFormat, (mprRange.End + 1));
            }

            subitem = new MenuItem();
            subitem.Command = MprCommands.StartMprRange;
            subitem.Header = startSlab;
            subitem.CommandParameter = viewContext;
            subitem2.Items.Add(subitem);

            subitem = new MenuItem();
            subitem.Command = MprCommands.EndMprRange;
            subitem.Header = endSlab;
            subitem.CommandParameter = viewContext;
            subitem2.Items.Add(subitem);

            subitem = new MenuItem();
            subitem.Header = Localized._clearMprRangeText;
            subitem.Command = MprCommands.ClearMprRange;
            subitem.CommandParameter = viewContext;
            subitem2.Items.Add(subitem);

            item.Items.Add(subitem2);

            item.Items.Add(new Separator());
            // Save Derived Series
            subitem = new MenuItem();
            subitem.Header = Localized._saveDerivedSeriesText;
            subitem.Command = MprCommands.SaveDerivedSeries;
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);
            // Show Save Derived Series Status
            subitem = new MenuItem();
            subitem.Header = Localized._showSaveDerivedSeriesStatusText;
            subitem.Command = MprCommands.ShowSaveDerivedSeriesStatus;
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);

            item.Items.Add(new Separator());
            // Reset MPR
            subitem = new MenuItem();
            // A volume rendering context gets the VR reset command, whose header comes from the
            // command's own Text. Any other context gets the MPR reset with localized text.
            if (viewContext is IViewContextVR)
            {
                subitem.Header = VRCommands.ResetVRPresentation.Text;
                subitem.Command = VRCommands.ResetVRPresentation;
            }
            else
            {
                subitem.Header = Localized._resetMprText;
                subitem.Command = MprCommands.ResetMpr;
            }

            // The parameter is set after the branch, so both reset variants receive the same view
            // context.
            subitem.CommandParameter = viewContext;
            item.Items.Add(subitem);
            return item;
        }

        public Guid Id => _menuId;

        public string DisplayName => Localized.MprSettingsName;

        public string IconName => "mpr";

        public Type ViewType => null;

        /// <summary>
        /// Combines the OverlayMenu and ActiveViewMenu flags, whereas Layout and Orientation set
        /// ActiveViewMenu alone.
        /// </summary>
        public MenuProviderModes Mode => MenuProviderModes.OverlayMenu | MenuProviderModes.ActiveViewMenu;
    }
}
