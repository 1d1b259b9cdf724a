namespace Valvaren.Hrs
{
    using System;
    using System.Collections.Specialized;

    /// <summary>
    /// Class to encapsulate all events that are reported when changes occur to a dictionary
    /// </summary>
    public class CustomNotifyCollectionChangedEventArgs : NotifyCollectionChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomNotifyCollectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="action"> The action code.</param>
        public CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction action)
            : base(NotifyCollectionChangedAction.Reset)
        {
            // Only Clear and ReplaceAll may use this constructor, because both map onto the base
            // Reset action, and Reset is the one base action that carries no items. Any other
            // action throws ArgumentException.
            if (action != CustomNotifyCollectionChangedAction.Clear &&
                action != CustomNotifyCollectionChangedAction.ReplaceAll)
            {
                throw new ArgumentException("The specified action must be Reset or ReplaceAll", "action");
            }

            this.CustomAction = action;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomNotifyCollectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="action"> The action code.</param>
        /// <param name="changedItem"> The value of the object that changed.</param>
        public CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction action, object changedItem)
            : base((NotifyCollectionChangedAction)action, changedItem)
        {
            // The custom action is cast straight to the base action, so its numeric value must
            // name a base action that accepts one item (Add, Remove, or Reset with a null item).
            // Otherwise the base constructor throws.
            this.CustomAction = action;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomNotifyCollectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="action"> The action code.</param>
        /// <param name="newItem"> The new value of the object that changed.</param>
        /// <param name="oldItem"> The old value of the object that changed.</param>
        public CustomNotifyCollectionChangedEventArgs(CustomNotifyCollectionChangedAction action, object newItem, object oldItem)
            : base((NotifyCollectionChangedAction)action, newItem, oldItem)
        {
            // Only a Replace value fits the base new-item/old-item constructor, so the custom
            // Replace must cast to the base Replace.
            this.CustomAction = action;
        }

        // Getter
        public CustomNotifyCollectionChangedAction CustomAction { get; private set; }
    }
}
