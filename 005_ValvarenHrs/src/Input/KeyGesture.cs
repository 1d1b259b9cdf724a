using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Input
{
    using ModifierKeys = System.Windows.Input.ModifierKeys;

    /// <summary>
    /// Represents a keyboard input gesture that a user can perform, such as pressing the arrow keys.
    /// </summary>
    public class HrsKeyGesture : InputGesture
    {
        /// <summary>
        /// Both fields are set only by the constructors, so a gesture never changes after creation.
        /// </summary>
        Key _key;
        ModifierKeys _modifiers;

        /// <summary>
        /// Initializes a new instance of the <see cref="HrsKeyGesture"/> class using a specified <see cref="Key"/>.
        /// </summary>
        /// <param name="key">The key for this keyboard input.</param>
        public HrsKeyGesture(Key key)
            : this(key, ModifierKeys.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HrsKeyGesture"/> class using a specified <see cref="Key"/> and
        /// <see cref="ModifierKeys"/>.
        /// </summary>
        /// <param name="key">The key for this keyboard input.</param>
        /// <param name="modifiers">The modifier keys for this keyboard input.</param>
        public HrsKeyGesture(Key key, ModifierKeys modifiers)
        {
            _key = key;
            _modifiers = modifiers;
        }

        /// <summary>
        /// The form of WPF's KeyGesture(key, modifiers, validateGesture) that callers use to ask
        /// for no validation; this gesture takes any key and modifiers, so the flag changes nothing.
        /// </summary>
        public HrsKeyGesture(Key key, ModifierKeys modifiers, bool validateGesture)
            : this(key, modifiers)
        {
        }

        /// <summary>
        /// Returns a value that indicates whether the specified input event arguments match the gesture.
        /// </summary>
        /// <param name="targetElement">The relevant source for this input gesture.</param>
        /// <param name="inputEventArgs">The <see cref="InputEventArgs"/> that represents the input event that occurred.</param>
        /// <returns>true if the input matches the gesture; otherwise, false.</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            var e = inputEventArgs as KeyEventArgs;

            // Modifiers are read from the event's keyboard device and must match exactly, so
            // Ctrl+S does not match a gesture for S alone.
            if (e != null && (e.Key == Key.System ? e.SystemKey : e.Key) == _key && e.KeyboardDevice.Modifiers == _modifiers)
            {
                // Each match is logged with the event's original source. The invariant culture
                // keeps the log text independent of the UI culture.
                string msg = string.Format(CultureInfo.InvariantCulture,
                    "Source: {0}",
                    e.OriginalSource.ToString());

                EventLogger.Instance().Add(new DetailedEvent("KeyGesture.Matches", msg));

                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the <see cref="Key"/> that is the key of this gesture.
        /// </summary>
        /// <value>The <see cref="Key"/>.</value>
        public Key Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Gets the <see cref="ModifierKeys"/> that are the modifer keys of this gesture.
        /// </summary>
        /// <value>The <see cref="ModifierKeys"/>.</value>
        public ModifierKeys Modifiers
        {
            get { return _modifiers; }
        }
    }
}
