using System.Windows.Input;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Represents the support layer for clicking the toolbar button that enables the Left drag manipulation apparatus signifying mouse left drag image manipulation.
    /// </summary>
    public static class LeftDragManager
    {
        private static RoutedHrsCommand _cmd;
        /// <summary>
        /// The same gesture instance is added and removed each time, so removal works by reference.
        /// </summary>
        private static InputGesture _gesture = new HrsMouseGesture(MouseButton.Left, System.Windows.Input.ModifierKeys.None, MouseButtonState.Pressed);

        /// <summary>Binds the command provided with the left mouse drag input gesture.</summary>
        public static void SetCommand(RoutedHrsCommand cmd, string cursor)
        {
            // Clearing first takes the gesture off the previous command, so at most one command
            // holds the left-drag gesture.
            Clear();

            _cmd = cmd;
            //Add the input gestures in that case
            if (_cmd != null)
            {
                _cmd.InputGestures.Add(_gesture);
            }

            // The cursor is set even when cmd is null, so a null command can still leave a cursor
            // shown.
            ContextApplication.Instance.ImageManipulationCursor.Value = cursor;
        }

        /// <summary>Rebinds the current command to the left mouse drag input gesture, keeping the current cursor.</summary>
        public static void RestoreCommand()
        {
            // The arguments are read before SetCommand calls Clear. The current command and cursor
            // are therefore captured before Clear nulls them, and then reapplied.
            SetCommand(_cmd, ContextApplication.Instance.ImageManipulationCursor.Value);
        }

        /// <summary>Clears the left mouse drag zoom mode from the active command bound to the mouse left drag zoom manipulation</summary>
        public static void Clear()
        {
            if (_cmd != null)
            {
                _cmd.InputGestures.Remove(_gesture);
                _cmd = null;
                // The cursor is reset only when a command was bound. Clear with no command leaves
                // the cursor untouched.
                ContextApplication.Instance.ImageManipulationCursor.Value = null;
            }
        }

        /// <summary>Returns the current command bound to the left mouse drag input gesture.</summary>
        public static RoutedHrsCommand Command
        {
            get { return _cmd; }
        }
    }
}
