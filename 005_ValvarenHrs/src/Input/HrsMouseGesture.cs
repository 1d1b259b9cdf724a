using System.Windows;
using System.Windows.Input;

namespace Valvaren.Hrs.Input
{
    using ModifierKeys = System.Windows.Input.ModifierKeys;

    /// <summary>
    /// Class HrsMouseGesture.
    /// </summary>
    public class HrsMouseGesture : InputGesture
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HrsMouseGesture" /> class.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="modifiers">The modifiers.</param>
        public HrsMouseGesture(MouseButton button, ModifierKeys modifiers)
            : this(button, modifiers, MouseButtonState.Pressed)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HrsMouseGesture" /> class.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="modifiers">The modifiers.</param>
        /// <param name="state">The state.</param>
        public HrsMouseGesture(MouseButton button, ModifierKeys modifiers, MouseButtonState state)
            : this(button, modifiers, state, 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HrsMouseGesture" /> class.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="modifiers">The modifiers.</param>
        /// <param name="state">The state.</param>
        /// <param name="clickCount">The click count.</param>
        public HrsMouseGesture(MouseButton button, ModifierKeys modifiers, MouseButtonState state, int clickCount)
        {
            Button = button;
            Modifiers = modifiers;
            MouseButtonState = state;
            // ClickCount must equal the event's count exactly. A gesture with 1 does not match the
            // second press of a double-click, which reports 2.
            ClickCount = clickCount;
        }

        /// <summary>
        /// Gets the button.
        /// </summary>
        /// <value>The button.</value>
        public MouseButton Button { get; private set; }

        /// <summary>
        /// Gets the modifiers.
        /// </summary>
        /// <value>The modifiers.</value>
        public ModifierKeys Modifiers { get; private set; }

        /// <summary>
        /// Gets the state of the mouse button.
        /// </summary>
        /// <value>The state of the mouse button.</value>
        public MouseButtonState MouseButtonState
        {
            get; private set;
        }

        /// <summary>
        /// Gets the click count.
        /// </summary>
        /// <value>The click count.</value>
        public int ClickCount { get; private set; }

        /// <summary>
        /// Returns a value that indicates whether the specified input event arguments match the gesture.
        /// </summary>
        /// <param name="targetElement">The relevant source for this input gesture.</param>
        /// <param name="inputEventArgs">The InputEventArgs that represents the specific input event that occurred.</param>
        /// <returns>true if the input matches the gesture; otherwise, false.</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            var e = inputEventArgs as MouseButtonEventArgs;

            // Modifiers must equal the live keyboard state exactly, so Ctrl+Shift does not match a
            // Ctrl-only gesture. Only button events can match.
            if (e != null && e.ChangedButton == Button && Keyboard.Modifiers == Modifiers && e.ButtonState == MouseButtonState && e.ClickCount == ClickCount)
            {
                return true;
            }
            return false;
        }
    }
}
