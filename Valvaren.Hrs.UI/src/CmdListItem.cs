namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// An entry of a command list with its display name, enabled state and position.
    /// </summary>
    internal class CmdListItem
    {
        /// <summary>
        /// Uses a default position, for items whose place in the list does not matter.
        /// </summary>
        public CmdListItem(string displayName, bool isEnabled)
            : this(displayName, isEnabled, default(Pair<int>))
        {
        }

        /// <summary>
        /// Items given a row and column are always enabled.
        /// </summary>
        public CmdListItem(string displayName, Pair<int> rowColumn)
            : this(displayName, true, rowColumn)
        {
        }

        private CmdListItem(string displayName, bool isEnabled, Pair<int> rowColumn)
        {
            DisplayName = displayName;
            IsEnabled = isEnabled;
            RowColumn = rowColumn;
        }

        public string DisplayName { get; private set; }

        public bool IsEnabled { get; private set; }

        public Pair<int> RowColumn { get; private set; }
    }
}
