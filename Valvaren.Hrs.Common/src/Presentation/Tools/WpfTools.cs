namespace Valvaren.Hrs.Common.Presentation.Tools
{
    using System;
    using System.Windows.Input;

    using Valvaren.Hrs.Framework.Control;

    using MouseEventArgs = System.Windows.Input.MouseEventArgs;
    using UIElement = System.Windows.UIElement;

    public static class WpfTools
    {
        #region Convert between Wpf and framework events

        /// <summary> Convert the mouse event args into the framework equivalent. </summary>
        /// <param name="inputElement"> The input element in use. </param>
        /// <param name="args"> Mouse event args. </param>
        /// <returns> The corresponding framework InputEvent. </returns>
        public static InputEvent MouseEventArgsToFrameworkEvent(UIElement inputElement, MouseEventArgs args)
        {
            // Every mouse event maps to MouseMove whatever its WPF type, and the position is taken
            // from the event args.
            return new InputEvent(EventType.MouseMove, WpfToFrameworkPosition(inputElement, args), WpfToFrameworkModifierKeys(), 0);
        }

        /// <summary> Convert the mouse leave event args into the framework equivalent. </summary>
        /// <param name="inputElement"> The input element in use. </param>
        /// <param name="args"> Mouse event args. </param>
        /// <returns> The corresponding framework InputEvent. </returns>
        public static InputEvent MouseLeaveEventArgsToFrameworkEvent(UIElement inputElement, MouseEventArgs args)
        {
            // The pointer has left the element, so the position is NaN rather than a point.
            return new InputEvent(EventType.MouseLeave, new Vector2(double.NaN, double.NaN), WpfToFrameworkModifierKeys(), 0);
        }

        /// <summary> Maps the WPF KeyEventArgs to its framework equivalent. </summary>
        /// <param name="inputElement"> The input element in use. </param>
        /// <param name="e"> The event args provided by WPF. </param>
        /// <returns> The corresponding framework InputEvent. </returns>
        public static InputEvent KeyEventArgsToFrameworkEvent(UIElement inputElement, System.Windows.Input.KeyEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // WPF reports keys pressed with Alt as Key.System and puts the real key in SystemKey,
            // so SystemKey wins when it is set.
            var key = e.SystemKey != System.Windows.Input.Key.None ? e.SystemKey : e.Key;
            
            // Key events have no mouse args, so the current mouse position is read.
            return new InputEvent(
                e.IsDown ? EventType.KeyboardDown : EventType.KeyboardUp,
                WpfToFrameworkPosition(inputElement, null),
                WpfToFrameworkKeyCode(key),
                (char)0,
                WpfToFrameworkModifierKeys());
        }

        /// <summary> Maps the character input to its framework equivalent. </summary>
        /// <param name="inputElement"> The input element in use. </param>
        /// <param name="character"> The character. </param>
        /// <returns> The corresponding framework InputEvent. </returns>
        public static InputEvent CharToFrameworkEvent(UIElement inputElement, char character)
        {
            return new InputEvent(
                    EventType.KeyboardChar,
                    WpfToFrameworkPosition(inputElement, null),
                    System.Windows.Input.Key.None,
                    character,
                    WpfToFrameworkModifierKeys());
        }
        
        /// <summary>
        /// The framework's key codes are System.Windows.Input.Key, so the code passes through.
        /// </summary>
        private static System.Windows.Input.Key WpfToFrameworkKeyCode(System.Windows.Input.Key keyCode)
        {
            return (System.Windows.Input.Key)keyCode;
        }

        /// <summary>
        /// Reads the live keyboard state rather than any event's state, so it reflects the
        /// modifiers at the time of the call.
        /// </summary>
        public static Valvaren.Hrs.ModifierKeys WpfToFrameworkModifierKeys()
        {
            Valvaren.Hrs.ModifierKeys modifiers = Valvaren.Hrs.ModifierKeys.None;
            var wpfModifiers = Keyboard.PrimaryDevice.Modifiers;
            if ((wpfModifiers & System.Windows.Input.ModifierKeys.Alt) != System.Windows.Input.ModifierKeys.None)
            {
                modifiers |= Valvaren.Hrs.ModifierKeys.Alt;
            }

            if ((wpfModifiers & System.Windows.Input.ModifierKeys.Control) != System.Windows.Input.ModifierKeys.None)
            {
                modifiers |= Valvaren.Hrs.ModifierKeys.Ctrl;
            }

            if ((wpfModifiers & System.Windows.Input.ModifierKeys.Shift) != System.Windows.Input.ModifierKeys.None)
            {
                modifiers |= Valvaren.Hrs.ModifierKeys.Shift;
            }

            if ((wpfModifiers & System.Windows.Input.ModifierKeys.Windows) != System.Windows.Input.ModifierKeys.None)
            {
                modifiers |= Valvaren.Hrs.ModifierKeys.Windows;
            }

            return modifiers;
        }

        /// <summary>
        /// Returns the mouse position relative to the element's top-left corner. When args is null,
        /// the current mouse position is used.
        /// </summary>
        public static Vector2 WpfToFrameworkPosition(UIElement inputElement, MouseEventArgs args)
        {
            // Get the position of the Wpf element on the screen.
            System.Windows.Point inputElementPointOnScreen;
            try
            {
                inputElementPointOnScreen = inputElement.PointToScreen(new System.Windows.Point(0, 0));
            }
            catch (InvalidOperationException ex)
            {
                // PointToScreen throws when the element is not connected to a presentation source.
                // This is turned into a specific exception that callers can catch.
                throw new InputElementNotOnScreenException("The UIElement is not currently displayed on screen.", ex);
            }

            // Find the Windows location of the mouse.
            System.Windows.Point mousePositionOnScreen;
            if (args == null)
            {
                mousePositionOnScreen = Mouse.GetPosition(inputElement);
            }
            else
            {
                mousePositionOnScreen = args.GetPosition(inputElement);
            }

            // translate the mouse position into a 'control position' format.
            var mousePoint = inputElement.PointToScreen(mousePositionOnScreen);

            // Both points are in screen space, so subtracting the element's origin yields
            // element-relative coordinates.
            return new Vector2(mousePoint.X - inputElementPointOnScreen.X, mousePoint.Y - inputElementPointOnScreen.Y);
        }
        #endregion
    }
}
