using System.Windows;
using System.Windows.Input;

namespace Valvaren.Hrs.Input
{
    using ModifierKeys = System.Windows.Input.ModifierKeys;

    /// <summary>
    /// Class MouseWheelScrollGesture.
    /// </summary>
    public class MouseWheelScrollGesture : InputGesture
    {
        /// <summary>
        /// The parameterless constructor leaves this at None.
        /// </summary>
        private ModifierKeys _modifiers;

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseWheelScrollGesture" /> class.
        /// </summary>
        public MouseWheelScrollGesture()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseWheelScrollGesture" /> class.
        /// </summary>
        /// <param name="modifiers">The modifiers.</param>
        public MouseWheelScrollGesture(ModifierKeys modifiers)
        {
            Modifiers = modifiers;
        }

        /// <summary>
        /// Returns a value that indicates whether the specified input event arguments match the gesture.
        /// </summary>
        /// <param name="targetElement">The relevant source for this input gesture.</param>
        /// <param name="inputEventArgs">The InputEventArgs that represents the specific input event that occurred.</param>
        /// <returns>true if the input matches the gesture; otherwise, false.</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            var mouseWheelEventArgs = inputEventArgs as MouseWheelEventArgs;
            // Either wheel direction matches. Only a zero delta does not.
            if (mouseWheelEventArgs != null && mouseWheelEventArgs.Delta != 0 && Keyboard.Modifiers == _modifiers)
            {
                var element = targetElement as UIElement;

                if (element != null)
                {
                    // Each of the target's bindings holding this same gesture instance gets the
                    // wheel args as CommandParameter, so the command can read Delta and direction.
                    foreach (InputBinding bind in element.InputBindings)
                    {
                	    if (bind.Gesture == this)
		                    bind.CommandParameter = mouseWheelEventArgs;
                    }
                }

                // Also returns true when the target is not a UIElement. In that case no
                // CommandParameter is set.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets or sets the modifiers.
        /// </summary>
        /// <value>The modifiers.</value>
        public ModifierKeys Modifiers
        {
            get { return _modifiers; }
            set { _modifiers = value; }
        }
    }
}
