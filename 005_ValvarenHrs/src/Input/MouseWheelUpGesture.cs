using System;
using System.Windows.Input;
using System.Windows;
using System.Globalization;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Input
{
    using ModifierKeys = System.Windows.Input.ModifierKeys;

    /// <summary>
    /// Convenience gesture for responding to the CTRL-MouseWheelUp gesture
    /// </summary>
    /// <example>
    /// Example to use this gesture:
    /// <code>
    /// static public readonly RoutedUICommand RangeExpandLess = new RoutedUICommand("RangeExpandLess ", "RangeExpandLess", typeof(SpinRangeSlider));
    /// CommandManager.RegisterClassInputBinding(typeof(SpinRangeSlider), new InputBinding(SpinRangeSlider.RangeExpandLess, new MouseWheelUpGesture()));
    /// </code>
    /// </example>
    public class MouseWheelUpGesture : InputGesture
    {
        /// <summary>
        /// Gets or sets the modifiers needed for this gesture
        /// </summary>
        public ModifierKeys Modifiers
        {
            get { return _modifiers; }
            set { _modifiers = value; }
        }
        /// <summary>
        /// The default value is ModifierKeys.None, so a gesture built with the parameterless
        /// constructor matches only when no modifier key is held.
        /// </summary>
        private ModifierKeys _modifiers = new ModifierKeys();

        /// <summary>
        /// Constructs a MouseWheelUpGesture
        /// </summary>
        public MouseWheelUpGesture()
        {
        }

        /// <summary>
        /// Constructs a MouseWheelUpGesture with a given ModifierKeys state
        /// </summary>
        public MouseWheelUpGesture(ModifierKeys modifiers)
        {
            Modifiers = modifiers;
        }

        /// <summary>
        /// Determines whether a gesture matches the requried state
        /// </summary>
        /// <param name="targetElement">The perspective element</param>
        /// <param name="inputEventArgs">The event to evaluate</param>
        /// <returns>true if the gesture should be considered handled</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            var e = inputEventArgs as MouseWheelEventArgs;
            // A positive Delta means the wheel turned up. Modifiers are compared for equality, so
            // holding any extra key prevents a match. Wheel events arriving while some element
            // holds mouse capture are ignored.
            if (e != null && e.Delta > 0 && Keyboard.Modifiers == _modifiers && e.MouseDevice.Captured == null)
            {
                // Logged only on a match; ignored wheel events leave no log entry.
                EventLogger.Instance().Add(new DetailedEvent("MouseWheelUpGesture.Matches", String.Format(CultureInfo.InvariantCulture, "Source: {0}", e.OriginalSource.ToString())));
                return true;
            }

            return false;
        }
    }
}
