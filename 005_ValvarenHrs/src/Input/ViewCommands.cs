namespace Valvaren.Hrs.Input
{
    using System;

    /// <summary>
    /// Wraps up the commands that control the status of an image viewer object.  
    /// </summary>
    /// <remarks>
    /// The names of commands and enum values should never be changed, 
    /// as this will break legacy computed presentation steps
    /// </remarks>
    public static class ViewCommands
    {
        /// <summary>
        /// Gets the get Hrs menu items command.
        /// </summary>
        public static RoutedHrsCommand GetHrsMenuItems
        {
            // The command is created once in a static field, so every caller shares the same
            // instance.
            get { return _getHrsMenuItems; }
        }

        #region Private Members
        /// <summary>
        /// This GUID is the command's persistent identity. Stored presentation steps refer to it,
        /// so it must stay unchanged.
        /// </summary>
        private static RoutedHrsCommand _getHrsMenuItems = new RoutedHrsCommand(
                                                       new Guid("{645C37ED-5983-42a4-9A0B-50A750F12D1F}"),
                                                       CommandCategories.Miscellaneous,
                                                       HrsCommandClassTypes.ExplicitClass,
                                                       HrsCommandViewType.None,
                                                       "Get Hrs Menu Items.",
                                                       "This is a command used by managed code to get Hrs menu items.");
        #endregion
    }
}
