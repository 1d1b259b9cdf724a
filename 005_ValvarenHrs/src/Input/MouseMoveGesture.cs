using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Valvaren.Hrs.Input
{
    using ModifierKeys = System.Windows.Input.ModifierKeys;

    /// <summary>
    /// Class MouseMoveGesture.
    /// </summary>
    public class MouseMoveGesture : InputGesture
    {

        #region Private and Protected Fields

        /// <summary>
        /// Modifiers are compared exactly, so None matches only when no modifier key is held.
        /// </summary>
        private ModifierKeys _modifiers;

        /// <summary>
        /// The mouse buttons
        /// </summary>
        IList<MouseButton> _mouseButtons = new List<MouseButton>();
        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseMoveGesture"/> class.
        /// </summary>
        public MouseMoveGesture()
            : this(MouseButton.Left, ModifierKeys.None)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseMoveGesture"/> class.
        /// </summary>
        /// <param name="mouseButton">The mouse button.</param>
        public MouseMoveGesture(MouseButton mouseButton) : this(mouseButton, ModifierKeys.None)
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MouseMoveGesture"/> class.
        /// </summary>
        /// <param name="mouseButton">The mouse button.</param>
        /// <param name="modifiers">The modifiers.</param>
        public MouseMoveGesture(MouseButton mouseButton, ModifierKeys modifiers)
        {
            // The single-button constructors add to the default list, so the gesture holds exactly
            // one button.
            MouseButtons.Add(mouseButton);
            Modifiers = modifiers;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MouseMoveGesture"/> class.
        /// </summary>
        /// <param name="mouseButtons">The mouse buttons.</param>
        /// <param name="modifiers">The modifiers.</param>
        public MouseMoveGesture(IList<MouseButton> mouseButtons, ModifierKeys modifiers)
        {
            // Keeps the caller's list object itself, so later changes to that list change what the
            // gesture matches.
            MouseButtons = mouseButtons;
            Modifiers = modifiers;
        }

        #endregion

        #region Public Overridden Methods

        /// <summary>
        /// Returns a value that indicates whether the specified input event arguments match the gesture.
        /// </summary>
        /// <param name="targetElement">The relevant source for this input gesture.</param>
        /// <param name="inputEventArgs">The InputEventArgs that represents the specific input event that occurred.</param>
        /// <returns>true if the input matches the gesture; otherwise, false.</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            if (!MatchesMouseAndKeyboard(inputEventArgs))
                return false;

            var element = targetElement as UIElement;

            // A target that is not a UIElement rejects the match, even when buttons and keys fit.
            if (element == null)
                return false;

            return true;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Matches the mouse events.
        /// </summary>
        /// <param name="inputEventArgs">The input event args.</param>
        /// <returns>System.Boolean.</returns>
        protected bool MatchesMouseAndKeyboard(InputEventArgs inputEventArgs)
        {
            bool result = MatchesMouseButtons(inputEventArgs);
            // Modifiers are compared exactly against the keyboard state at match time.
            return result && (Keyboard.Modifiers == _modifiers);
        }
        #endregion

        #region Public Properties


        /// <summary>
        /// Gets or sets the modifiers.
        /// </summary>
        /// <value>The modifiers.</value>
        public ModifierKeys Modifiers
        {
            get { return _modifiers; }
            set { _modifiers = value; }
        }
        
        /// <summary>
        /// Gets or sets the mouse buttons.
        /// </summary>
        /// <value>The mouse buttons.</value>
        public IList<MouseButton> MouseButtons
        {
            get { return _mouseButtons; }
            set { _mouseButtons = value; }
        }

        #endregion

        /// <summary>
        /// Matches the mouse buttons.
        /// </summary>
        /// <param name="inputEventArgs">The input event args.</param>
        /// <returns>System.Boolean.</returns>
        bool MatchesMouseButtons(InputEventArgs inputEventArgs)
        {
            var result = false;
            // Only button events are checked. Any other event args give false.
            var e = inputEventArgs as MouseButtonEventArgs;
            if (e != null)
            {
                int matchingButtons = 0;
                // Every listed button must be pressed. Pressed buttons not in the list are not
                // checked, so {Left} also matches with Left and Right both down.
                foreach (MouseButton button in MouseButtons)
                {
                    switch (button)
                    {
                        case MouseButton.Left:
                            if (e.LeftButton == MouseButtonState.Pressed)
                                matchingButtons++;
                            break;
                        case MouseButton.Middle:
                            if (e.MiddleButton == MouseButtonState.Pressed)
                                matchingButtons++;
                            break;
                        case MouseButton.Right:
                            if (e.RightButton == MouseButtonState.Pressed)
                                matchingButtons++;
                            break;
                        case MouseButton.XButton1:
                            if (e.XButton1 == MouseButtonState.Pressed)
                                matchingButtons++;
                            break;
                        case MouseButton.XButton2:
                            if (e.XButton2 == MouseButtonState.Pressed)
                                matchingButtons++;
                            break;
                    }
                }
                // The Count check stops an empty list from matching as 0 == 0. A repeated entry
                // such as {Left, Left} counts twice and still matches when Left is down.
                result = MouseButtons.Count > 0 && (matchingButtons == MouseButtons.Count);
            }
            return result;
        }
    }
}
