/*
 * Produces the caret visibility flag for an editable text and toggles it on a platform timer while
 * the text is being edited. A change to the text sets a flag and stops any running timer. The next
 * computation then shows the caret and starts a new timer if the platform blink time is positive,
 * or hides the caret when editing has stopped. Each timer tick flips an internal state registered
 * as an input, and the following computation just inverts the last value.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Services;
using System;
using System.ComponentModel;

namespace Valvaren.Hrs.Common.Cache
{
	public class BlinkingCaret : SimpleDerivedStateCache<bool>
	{
		private readonly IReadOnlyState<IEditableText> _editableText;
		private readonly IReadWriteState<bool> _timerTicked;
		private object _timerCookie;
		private bool _lastValue;
		/// <summary>
		/// Starts true so the first computation reads the edit state instead of toggling.
		/// </summary>
		private bool _editableTextChanged = true;
		private readonly EventHandler<PropertyChangedEventArgs> _editableTextChangedHandler;
		private readonly WeakPropertyChangedEventListeners _propertyChangedListeners;

		public BlinkingCaret(IReadOnlyState<IEditableText> editableText)
		{
			if (editableText == null)
			{
				throw new ArgumentNullException("editableText");
			}
			_editableText = editableText;
			_timerTicked = new ReadWriteState<bool>(false);
			_propertyChangedListeners = new WeakPropertyChangedEventListeners();
			_editableTextChangedHandler = OnEditableTextChanged;
			_propertyChangedListeners.AddListener(_editableText, _editableTextChangedHandler);
			AcceptInput("EditableText", _editableText);
			AcceptInput("TimerTicked", _timerTicked);
		}

		protected override bool DoComputation()
		{
			bool result;
			if (_editableTextChanged)
			{
				if (_editableText.Value.BeingEdited)
				{
					result = true;
					// With a blink time of zero or less no timer is started, so the caret stays
					// visible without blinking.
					if (ApplicationServices.Instance.PlatformServices.CaretBlinkTime > 0)
					{
						_timerCookie = ApplicationServices.Instance.PlatformServices.CreateTimer(ApplicationServices.Instance.PlatformServices.CaretBlinkTime, OnTimerTick);
					}
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = !_lastValue;
			}
			_editableTextChanged = false;
			_lastValue = result;
			return result;
		}

		private void OnTimerTick()
		{
			_timerTicked.Value = !_timerTicked.Value;
		}

		private void OnEditableTextChanged(object sender, PropertyChangedEventArgs args)
		{
			_editableTextChanged = true;
			if (_timerCookie != null)
			{
				ApplicationServices.Instance.PlatformServices.StopTimer(_timerCookie);
				_timerCookie = null;
			}
		}
	}
}
