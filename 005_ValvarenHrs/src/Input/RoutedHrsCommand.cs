using System;
using System.Windows.Input;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// RoutedUICommand which adds the CommandCategory and a unique Id Guid to help gather up this information.
    /// </summary>
    /// <remarks>
    /// Although the static readonly RoutedCommand's gather up their reflected information into a big central CommandManager 
    /// class, that collection's String,Type,Key keys do not allow the reflected information to be included.
    /// </remarks>
    public class RoutedHrsCommand : RoutedUICommand
    {
        /// <summary>
        /// Internal shortcut for commands with no identity: empty Guid, the None category and None
        /// class and view types.
        /// </summary>
        internal RoutedHrsCommand(string text, string name) : this(Guid.Empty, CommandCategories.None, HrsCommandClassTypes.None, HrsCommandViewType.None, text, name) { }

        /// <summary>
        /// The owner type is always RoutedHrsCommand, whatever the caller, so every command of this
        /// kind is registered under the same owner.
        /// </summary>
        public RoutedHrsCommand(Guid id, CommandCategory category, HrsCommandClassTypes classType, HrsCommandViewType viewType, string text, string name) : base(text, name, typeof(RoutedHrsCommand))
        {
            _id = id;
            _category = category;
            _classType = classType;
            _viewType = viewType;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public CommandCategory Category
        {
            get { return _category; }
        }

        public HrsCommandClassTypes ClassType
        {
            get { return _classType; }
        }

        public HrsCommandViewType ViewType
        {
            get { return _viewType; }
        }

        private Guid _id;
        private CommandCategory _category;
        private HrsCommandClassTypes _classType;
        private HrsCommandViewType _viewType;
    }
}
