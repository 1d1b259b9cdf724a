using System;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Same as RoutedHrsCommand except has a "prefix" string that overload the Enum CommandDisplayValue in the Display Property of HrsCommand Attribute.
    /// </summary>
    public class RoutedHrsPrefixedDisplayCommand : RoutedHrsCommand
    {
        public string PrefixText
        {
            get { return _prefixText; }
        }

        public bool IsUserPrivate
        {
            get { return _isUserPrivate; }
        }

        /// <summary>
        /// Adds a prefix and a per-user flag on top of the base command; the base constructor
        /// stores all other values.
        /// </summary>
        public RoutedHrsPrefixedDisplayCommand(Guid id, CommandCategory category, HrsCommandClassTypes classType, HrsCommandViewType viewType, string text, string name, string prefix, bool isUserPrivate) :
            base(id, category, classType, viewType, text, name)
        {
            _prefixText = prefix;
            _isUserPrivate = isUserPrivate;
        }

        private string _prefixText;
        private bool _isUserPrivate;
    }
}
