using Valvaren.Hrs.Input;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>Keeps a stack of commands bound to an input gesture, allowing "override" bindings on top of the original one.</summary>
    public class StackOfInputGestureRoutedHrsCommands
    {
        private InputGesture _gesture;
        /// <summary>
        /// The top of the stack is the only command holding the gesture. The commands below are
        /// kept so they can be restored later.
        /// </summary>
        private Stack<RoutedHrsCommand> _cmds = new Stack<RoutedHrsCommand>();

        /// <summary>Create an instance of<see cref="StackOfInputGestureRoutedHrsCommands"/></summary>
        /// <param name="gesture">The input gesture.</param>
        /// <param name="cmd">The RoutedHrsCommand to bind to the gesture.</param>
        public StackOfInputGestureRoutedHrsCommands(InputGesture gesture, RoutedHrsCommand cmd)
        {
            if (gesture == null)
                throw new ArgumentNullException("gesture");
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            cmd.InputGestures.Add(gesture);
            _cmds.Push(cmd);
            _gesture = gesture;
        }

        /// <summary>The input gesture the keeps track of the command</summary>
        public InputGesture Gesture
        {
            get { return _gesture; }
        }

        /// <summary>The command that is bound to the gesture.</summary>
        public RoutedHrsCommand Command
        {
            // Throws on an empty stack, which happens after the last binding is unbound.
            get { return _cmds.Peek(); }
        }

        /// <summary>Determines whether this instance has command binding.</summary>
        /// <returns>True if this instance has command binding for the InputGesture, false otherwise.</returns>
        public bool HasCommand
        {
            get
            {
                return _cmds.Count > 0;
            }
        }

        /// <summary>Binds the command to the input gesture AFTER all the "override" bindings.</summary>
        /// <param name="cmd">The command to bind.</param>
        public void BindCommandToInputGesture(RoutedHrsCommand cmd)
        {
            if (cmd == null)
                throw new ArgumentNullException("cmd");

            if (_cmds.Count <= 0)
                throw new InvalidOperationException("no command is bound to input gesture, construct an instance instead of calling bind");

            //Invert the stack
            var tmpStack = new Stack<RoutedHrsCommand>();
            // Inserts cmd at the bottom. For example, bottom-to-top [A, O1] plus B becomes [B, A,
            // O1]. The gesture is not added to cmd here.
            while (_cmds.Count > 0)
            {
                tmpStack.Push(_cmds.Pop());
            }
            //Push/invert
            _cmds.Push(cmd);
            while (tmpStack.Count > 0)
            {
                _cmds.Push(tmpStack.Pop());
            }
        }

        /// <summary>Removes the command bound to the input gesture.</summary>
        public void UnbindCommandFromInputGesture()
        {
            // With only the base binding left, the gesture is removed from it and the stack
            // becomes empty.
            if (_cmds.Count == 1)
            {
                RoutedHrsCommand cmd = _cmds.Pop();
                cmd.InputGestures.Remove(_gesture);
            }
            else
            {
                // With overrides present, only the bottom command is dropped. The top keeps the
                // gesture, so [A, O1] becomes [O1].
                var tmpStack = new Stack<RoutedHrsCommand>();
                while (_cmds.Count > 1)
                {
                    tmpStack.Push(_cmds.Pop());
                }
                _cmds.Clear();
                while (tmpStack.Count > 0)
                {
                    _cmds.Push(tmpStack.Pop());
                }
            }
        }

        /// <summary>Adds an "override" command binding to the current binding and places it at the end of the list.</summary>
        /// <param name="cmd">The command to add as an "override" binding.</param>
        public void AddOverrideCommandBindingToInputGesture(RoutedHrsCommand cmd)
        {
            if (_cmds.Count == 0)
                throw new InvalidOperationException("no command bound to input gesture");

            // The gesture moves from the current top to the override, so only one command in the
            // stack ever holds it.
            _cmds.Peek().InputGestures.Remove(_gesture);
            cmd.InputGestures.Add(_gesture);
            _cmds.Push(cmd);
        }

        /// <summary>Removes the "override" command binding to the current binding and restores the input gesture to the next item on the stack of "bindings."</summary>
        public void RemoveOverrideCommandBindingFromInputGesture()
        {
            // The base binding is never popped here. A stack with no override is left unchanged.
            if (_cmds.Count > 1)
            {
                var tmpCmd = _cmds.Pop();
                tmpCmd.InputGestures.Remove(_gesture);
                _cmds.Peek().InputGestures.Add(_gesture);
            }
        }
    }
}
