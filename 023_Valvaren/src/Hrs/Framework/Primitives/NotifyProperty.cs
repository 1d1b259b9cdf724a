namespace Valvaren.Hrs.Framework.Primitives
{
    /// <summary>
    ///     Holds the names of property change events used within the framework.
    /// </summary>
    public static class NotifyProperty
    {
        /// <summary>
        ///     Name of the event that denotes this object's <c>PropertyChangedEvent</c>.
        /// </summary>
        /// <value>The name of the event that denotes this object's <c>PropertyChangedEvent</c>.</value>
        public static string Value
        {
            // Fixed string compared against PropertyChangedEventArgs.PropertyName, so renaming it
            // breaks listeners that match on it.
            get { return "Value"; }
        }

        /// <summary>
        ///     The name of the property that denotes an object's <see cref="ISource" />.
        /// </summary>
        /// <value>The name of the property that denotes an object's <see cref="ISource" />.</value>
        public static string Source
        {
            // Must match the property name raised for a source change exactly; the comparison is
            // by string.
            get { return "Source"; }
        }

        /// <summary>
        ///     The name of the property that denotes an object's dirty state.
        /// </summary>
        public static string Dirty
        {
            // Same string-match rule as the other names here.
            get { return "Dirty"; }
        }
    }
}
