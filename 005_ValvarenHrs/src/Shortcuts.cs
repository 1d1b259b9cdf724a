/*
 * Holds the list of command-to-gesture shortcuts for one configuration level and user name.
 */
namespace Valvaren.Hrs
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Configuration;
    using Input;

    [Serializable]
    public class Shortcuts
    {
        Collection<KeyValuePair<RoutedHrsCommand, InputGesture>> _shortcuts;

        ConfigurationLevel _level = ConfigurationLevel.Site;

        string _userName = "";

        /// <summary>
        /// Leaves _shortcuts null, the level at Site and the user name empty.
        /// </summary>
        Shortcuts() { }

        public Shortcuts(ConfigurationLevel level, string userName)
        {
            _level = level;
            _userName = userName;
            _shortcuts = new Collection<KeyValuePair<RoutedHrsCommand, InputGesture>>();
        }

        public Shortcuts(ConfigurationLevel level, string userName, IEnumerable<KeyValuePair<RoutedHrsCommand, InputGesture>> shortcuts)
        {
            _level = level;
            _userName = userName;
            // ToList copies the sequence, so later changes to shortcuts do not reach this list.
            _shortcuts = new Collection<KeyValuePair<RoutedHrsCommand, InputGesture>>(shortcuts.ToList());
        }

        /// <summary>
        /// Returns the live collection, so edits through it change this object.
        /// </summary>
        public Collection<KeyValuePair<RoutedHrsCommand, InputGesture>> ActiveShortcuts { get { return _shortcuts; } }
    }
}
