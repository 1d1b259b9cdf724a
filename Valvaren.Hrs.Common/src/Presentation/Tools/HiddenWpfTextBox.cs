using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.ViewControl;
using System;
using Windows = System.Windows;
using Input = System.Windows.Input;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
	/// <summary>
	/// HiddenWpfTextBox is a hidden input mechanism for dealing with keyboard input. It is positioned over
	/// the last active input element on screen. This disallows nefarious use of the mouse to input
	/// data elsewhere in the screen. Follows the advice of Dispose and Dispose(bool disposing)
	/// at MSDN.com. Implements IDisposable.
	/// </summary>

	internal sealed class HiddenWpfTextBox : System.Windows.Controls.TextBox, IDisposable
	{
		#region Fields

		private bool _disposed = false;

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Calls Dispose(true) and SupressFinalize
		/// </summary>
		public void Dispose()
		{
			// Call Dispose(bool), passing true.
			Dispose(true);

			// Take this object off the finalization queue and prevent finalization code for
			// this object from executing a second time.
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Constructors

		internal HiddenWpfTextBox()
		{
			// Keyboard focus must be set prior to using a UIElement's CommandBindings instead of
			// an InputBinding.
			Opacity = 0;
			// With no template the box has no visual tree, so nothing of it is drawn, not even a
			// caret or border.
			Template = null;
			Focusable = true;
			// Opacity 0 hides the box while it stays Visible, because a Hidden or Collapsed
			// element cannot take keyboard focus.
			Visibility = Windows.Visibility.Visible;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Binds Copy, Cut and Paste to the matching tools for the given view control. Calling it
		/// again replaces the earlier bindings, and after Dispose it does nothing.
		/// </summary>
		internal void CreateCommandBindings(IViewControl viewControl)
		{
			if (_disposed)
			{
				return;
			}

			// Clearing first keeps each command to one binding when this is called more than once.
			CommandBindings.Clear();

			AddCommandBinding(viewControl, Windows.Input.ApplicationCommands.Copy, CommonTools.Copy);
			AddCommandBinding(viewControl, Windows.Input.ApplicationCommands.Cut, CommonTools.Cut);
			AddCommandBinding(viewControl, Windows.Input.ApplicationCommands.Paste, CommonTools.Paste);
		}

		#region Overridden Methods

		// Override basic input handling so that none of it takes place.

		protected override void OnPreviewKeyDown(Windows.Input.KeyEventArgs keyEventArgs)
		{
			// Do nothing.
		}

		protected override void OnPreviewKeyUp(Windows.Input.KeyEventArgs keyEventArgs)
		{
			// Do nothing.
		}

		protected override void OnPreviewTextInput(Windows.Input.TextCompositionEventArgs eventArgs)
		{
			// Do nothing.
		}

		/// <summary>
		/// The base call is skipped so that TextBox never edits its text from keyboard input.
		/// </summary>
		protected override void OnKeyDown(Windows.Input.KeyEventArgs keyEventArgs)
		{
			// Do nothing.
		}

		protected override void OnKeyUp(Windows.Input.KeyEventArgs keyEventArgs)
		{
			// Do nothing.
		}

		protected override void OnTextInput(Windows.Input.TextCompositionEventArgs eventArgs)
		{
			// Do nothing.
		}

		#endregion

		#endregion

		#region Utilities

		private void AddCommandBinding(IViewControl viewControl, System.Windows.Input.ICommand command, Tool tool)
		{
			// Each command gets its own handler over a set holding only its tool, so CanExecute is
			// decided per command.
			IHandler handler = new ImperativeHandler(viewControl, new Set<Tool>(new Tool[] { tool }));
			CommandBindings.Add(new System.Windows.Input.CommandBinding(command,
			                                             new System.Windows.Input.ExecutedRoutedEventHandler(handler.Execute),
			                                             (s, e) => handler.CanExecute(s, new CanExecuteRoutedEventArgsProxy(e))));
		}

		/// <summary>
		/// Dispose(bool disposing) executes in two distinct scenarios:
		/// 1. If disposing equals true, the method has been called directly or indirectly by a user's code.
		///    Managed and unmanaged resources can be disposed.
		/// 2. If disposing equals false, the method has been called by the runtime from inside the finalizer
		///    and you should not reference other objects. Only unmanaged resources can be disposed.
		///  An indication of whether Dispose has already been called is used to avoid multiple disposals of
		///  the object.
		///  
		/// A call to a Dispose method causes the state of the object to remain in a state where it cannot service
		/// client requests. The behavior of the object should not be affected even in a call to Dispose is made
		/// multiple times.
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
		{
			// Has Dispose already been called?
			if (!_disposed)
			{
				// If disposing equals true, dispose all managed and unmanaged resources.  if equal to false,
				// only unmanaged resources should be disposed.
				if (disposing)
				{
					// Dispose managed resources.
					CommandBindings.Clear();
				}

				// Indicate that this object has been disposed.
				_disposed = true;
			}
		}
		#endregion

	}

	#region Exceptions

	/// <summary>
	/// The serialization constructor below pairs with this attribute so the exception can be
	/// serialized and restored.
	/// </summary>
	[Serializable]
	public class InputElementNotOnScreenException : Exception
	{
		public InputElementNotOnScreenException() { }
		public InputElementNotOnScreenException(string message) : base(message) { }
		public InputElementNotOnScreenException(string message, Exception innerException) : base(message, innerException) { }
		protected InputElementNotOnScreenException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}

	#endregion
}
