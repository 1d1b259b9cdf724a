using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Input
{
    using ModifierKeys = System.Windows.Input.ModifierKeys;

    /// <summary>
    /// Class MouseWheelDownGesture.
    /// </summary>
    public class MouseWheelDownGesture : InputGesture
    {
        /// <summary>
        /// The parameterless constructor leaves this at None, so that gesture matches only with no
        /// modifier keys held.
        /// </summary>
        ModifierKeys _modifiers;

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseWheelDownGesture" /> class.
        /// </summary>
        public MouseWheelDownGesture()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseWheelDownGesture" /> class.
        /// </summary>
        /// <param name="modifiers">The modifiers.</param>
        public MouseWheelDownGesture(ModifierKeys modifiers)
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
            // Only negative deltas match, i.e. the wheel turned toward the user; one notch usually
            // gives -120. Nothing matches while an element holds mouse capture, so wheel input
            // during a drag is ignored.
            if (mouseWheelEventArgs != null && mouseWheelEventArgs.Delta < 0 && Keyboard.Modifiers == _modifiers && mouseWheelEventArgs.MouseDevice.Captured == null)
            {
                // Each match is logged with the event's original source, using the invariant
                // culture.
                string msg = string.Format(CultureInfo.InvariantCulture,
                    "Source: {0}",
                    mouseWheelEventArgs.OriginalSource.ToString());

                EventLogger.Instance().Add(new DetailedEvent("MouseWheelDownGesture.Matches", msg));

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
