using System;
using System.Windows.Controls;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Static class contains commands related to CommonToolsPlugin.
    /// <remarks>Implements the <see href="http://msdn2.microsoft.com/en-us/library/ms742883.aspx">Command pattern</see></remarks>
    /// </summary>
    [Unmanaged]
    public static class CommonToolsCommands
    {
        /// <summary>
        /// Command corresponding to Web session keep alive.
        /// </summary>
        private static RoutedHrsCommand _webSessionKeepAliveCommand = new RoutedHrsCommand(new Guid("6DE6EECF-2A58-462d-8003-F188FB38DBA1"), CommandCategories.None, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.AllViews, Localized._webSessionKeepAliveCommandText, Localized._webSessionKeepAliveCommandName);

        /// <summary>
        /// Gets Web Session Keep alive Command.
        /// </summary>
        public static RoutedHrsCommand WebSessionKeepAliveCommand
        {
            // Its category is None and it targets all views; it is explicit, so only code raises
            // it and no key or mouse input triggers it.
            get
            {
                return _webSessionKeepAliveCommand;
            }
        }
    }
}
