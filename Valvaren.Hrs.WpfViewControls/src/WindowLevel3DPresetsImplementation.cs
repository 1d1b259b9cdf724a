using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// The 3D presets menu of the VR view: one item per site preset (applied by name), then saving,
    /// showing all and editing the presets.
    /// </summary>
    public class WindowLevel3DPresetsImplementation
    {
        /// <summary>
        /// The presets as the items of one menu item.
        /// </summary>
        public object GetMenu()
        {
            var menu = new MenuItem();
            foreach (var name in ApplicationSettings.Instance.Presets3DSettings.Site3DPresets.Keys.Select(o => o.Key).Distinct())
            {
                menu.Items.Add(new MenuItem { Header = name, Command = WindowLevel3DCommands.Apply3DPresetByName, CommandParameter = name });
            }

            menu.Items.Add(new Separator());
            menu.Items.Add(new MenuItem { Command = WindowLevel3DCommands.Save3DPreset });
            menu.Items.Add(new MenuItem { Command = WindowLevel3DCommands.ShowAll3DPresets });
            menu.Items.Add(new MenuItem { Command = WindowLevel3DCommands.Show3DPresetsEditor });
            return menu;
        }

        /// <summary>
        /// The presets menu of a VR view, its commands sent to the view.
        /// </summary>
        public static ContextMenu GetContextMenu(IViewContextVR viewContext, IInputElement commandTarget)
        {
            var contextMenu = new ContextMenu();
            foreach (var item in ((MenuItem)new WindowLevel3DToolBar().GetMenu()).Items.Cast<object>().ToList())
            {
                var menuItem = item as MenuItem;
                contextMenu.Items.Add(menuItem == null
                    ? (object)new Separator()
                    : new MenuItem { Header = menuItem.Header, Command = menuItem.Command, CommandParameter = menuItem.CommandParameter, CommandTarget = commandTarget });
            }

            return contextMenu;
        }
    }

    /// <summary>
    /// The 3D presets of the VR view's tool bar.
    /// </summary>
    public class WindowLevel3DToolBar : WindowLevel3DPresetsImplementation
    {
    }
}
