/*
 * Holds a configuration level, a user name and a collection of ViewMenuItem entries, all
 * serialized together.
 */
using System;
using System.Collections.ObjectModel;
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Serializable class for storing view menu items.
    /// </summary>
    [Serializable()]
    public class ViewMenuItems
    {
        public ViewMenuItems(ConfigurationLevel level, string userName)
        {
            _level = level;
            _userName = userName;
        }

        /// <summary>
        /// View menu items.
        /// </summary>
        public Collection<ViewMenuItem> MenuItems
        {
            get { return _menuItems; }
        }

        /// <summary>
        /// Created with the object, so MenuItems is never null; with no setter, callers change
        /// entries through the collection itself.
        /// </summary>
        private Collection<ViewMenuItem> _menuItems = new Collection<ViewMenuItem>();
        /// <summary>
        /// Field initializers run before the constructor body, which then overwrites these
        /// defaults.
        /// </summary>
        private ConfigurationLevel _level = ConfigurationLevel.User;
        private string _userName = "";
    }
}
