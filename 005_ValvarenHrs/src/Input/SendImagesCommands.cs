using System;
using System.Windows.Controls;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The send images commands
    /// </summary>
    [Unmanaged]
    public static class SendImagesCommands
    {
        /// <summary>
        /// The refresh command
        /// </summary>
        private static RoutedHrsCommand _refresh = new RoutedHrsCommand(new Guid("7deb2548-b186-467a-873b-a90ee53e04b8"), CommandCategories.SendImages, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._refreshText, Localized._refreshName);
        
        /// <summary>
        /// Gets Refresh.
        /// </summary>
        public static RoutedHrsCommand Refresh
        {
            // The only send images command; it fires on key down and names no view.
            get
            {
                return _refresh;
            }
        }
    }
}
