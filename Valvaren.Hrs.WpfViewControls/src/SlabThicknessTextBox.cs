using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Valvaren.Hrs.WpfViewControls
{
    public class SlabThicknessTextBox : TextBox
    {
        public static readonly DependencyProperty NumericValueProperty = DependencyProperty.Register("NumericValue", typeof(double), typeof(SlabThicknessTextBox));
        public static readonly DependencyProperty MaximumValueProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(SlabThicknessTextBox));
        public static readonly DependencyProperty MinimumValueProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(SlabThicknessTextBox));
        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register("DefaultText", typeof(string), typeof(SlabThicknessTextBox));
        /// <summary>
        /// {0} is the integer digit limit and {1} the escaped decimal separator; braces are doubled
        /// so string.Format leaves the quantifier braces. At most one digit may follow the
        /// separator.
        /// </summary>
        private const string _NumericRegexTemplate = @"^[0-9]{{0,{0}}}({1}|{1}[0-9])?$";

        private readonly string _decimalSeparator;
        private Regex _numericRegex;

        private bool _userUpdating;
        private bool _autoUpdating;

        public SlabThicknessTextBox()
        {
            // Captured once, so the separator the regex checks for and the one TryParse reads both
            // come from the UI culture at construction.
            _decimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;

            base.AcceptsReturn = false;
            base.AcceptsTab = false;
            //  Disable the copy/paste/delete context menu
            ContextMenu = null;

            //  Handle Events
            PreviewGotKeyboardFocus += (s, e) => DoSelectAll();
            GotFocus += (s, e) => DoSelectAll();
            MouseDoubleClick += (s, e) => { if (e.ChangedButton == MouseButton.Left) { DoSelectAll(); e.Handled = true; } };
            //  Prevent Space
            PreviewKeyDown += (s, e) => { if (e.Key == Key.Space) e.Handled = true; };

            //  Handle the Paste Event
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, (s, e) => { }, CanExecutePaste));

            UpdateRegularExpression();
        }

        public void AppendText(string textData)
        {
            if (TextInputIsValid(textData))
            {
                base.AppendText(textData);
            }
        }

        public bool AllowNegative
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the AcceptsTab property
        /// </summary>
        public bool AcceptsTab
        {
            get { return base.AcceptsTab; }
        }

        /// <summary>
        /// Gets the AcceptsReturn property
        /// </summary>
        new public bool AcceptsReturn
        {
            get { return base.AcceptsReturn; }
        }

        /// <summary>
        /// Gets / Sets the Decimal value of the control
        /// </summary>
        public double NumericValue
        {
            get { return (double)GetValue(NumericValueProperty); }
            set { SetValue(NumericValueProperty, value); }
        }
        /// <summary>
        /// Gets / Sets the Maximum double value of the control
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumValueProperty); }
            set { SetValue(MaximumValueProperty, value); }
        }
        /// <summary>
        /// Gets / Sets the Miniimum double value of the control
        /// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumValueProperty); }
            set { SetValue(MinimumValueProperty, value); }
        }

        /// <summary>
        /// Gets / Sets the Value to be displayed when numeric value is Minimum
        /// </summary>
        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }
        /// <summary>
        /// Handle the got keyboard focus event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Set on focus so value changes made while the user types do not overwrite the text
            // being edited.
            _userUpdating = true;
            base.OnGotKeyboardFocus(e);
        }

        /// <summary>
        /// Handle the lost keyboard focus event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Commits the text before the flag is cleared, so the write goes through the same path
            // as Enter.
            UpdateValues();
            _userUpdating = false;
            base.OnLostKeyboardFocus(e);
        }

        /// <summary>
        /// Handle the text input event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            if (!TextInputIsValid(e.Text))
            {
                e.Handled = true;
            }
            base.OnTextInput(e);
        }

        /// <summary>
        /// Handle key down events.
        /// </summary>
        /// <param name="e">Event information.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            //  Respond to the return key
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // Enter commits the text to NumericValue and reselects it, and is marked handled
                // so the key goes no further.
                UpdateValues();
                SelectAll();
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Handle the property changed event of the text box.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            //  Always call the base event
            base.OnPropertyChanged(e);
            if (e.Property == MaximumValueProperty)
            {
                UpdateRegularExpression();
            }

            // Maximum changes still rebuild the regex above; other syncing is skipped while the
            // user is editing or while this method is itself writing Text or NumericValue, which
            // would otherwise re-enter here.
            if (_userUpdating || _autoUpdating)
            {
                return;
            }

            if (e.Property == NumericValueProperty ||
                e.Property == DefaultTextProperty ||
                e.Property == MinimumValueProperty)
            {
                _autoUpdating = true;
                try
                {
                    Text = DoubleToString(NumericValue);
                }
                finally
                {
                    _autoUpdating = false;
                }
            }

            if (e.Property == TextProperty)
            {
                _autoUpdating = true;
                try
                {
                    NumericValue = StringToDouble(Text);
                    // Rewriting Text normalises it, e.g. 3.25 shows as "3.3" under format 0.0, and
                    // any value at or below Minimum shows DefaultText.
                    Text = DoubleToString(NumericValue);
                }
                finally
                {
                    _autoUpdating = false;
                }
            }
        }

        private void DoSelectAll()
        {
            // Deferred to ContextIdle so the selection is applied after the focus change or click
            // has finished placing the caret.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate ()
            {
                SelectAll();
                // Releasing capture keeps a following mouse move from dragging a new selection
                // over the selected text.
                ReleaseMouseCapture();
            }));
        }

        private void UpdateValues()
        {
            NumericValue = StringToDouble(Text);
            Text = DoubleToString(NumericValue);
        }

        private bool TextInputIsValid(string textInput)
        {
            // Validation runs on the text as it would be after the input replaces the current
            // selection, not on the input alone.
            string newText = Text.Remove(SelectionStart, SelectionLength);
            newText = newText.Insert(SelectionStart, textInput);

            return _numericRegex.IsMatch(newText);
        }

        /// <summary>
        /// Updates the regular expression used to evaluate user input.
        /// </summary>
        private void UpdateRegularExpression()
        {
            // Integer digits of Maximum set the input limit, e.g. Maximum 99.5 truncates to 99,
            // giving 2 digits and the pattern ^[0-9]{0,2}(sep|sep[0-9])?$. A sign or a separator
            // within the culture's integer form would count toward the length.
            int digitCount = Math.Truncate(Maximum).ToString(CultureInfo.CurrentUICulture).Length;

            _numericRegex = new Regex(
                string.Format(CultureInfo.CurrentUICulture, _NumericRegexTemplate, digitCount, Regex.Escape(_decimalSeparator)));
        }

        private void CanExecutePaste(object sender, CanExecuteRoutedEventArgs e)
        {
            string clipboardText = Clipboard.GetText();

            if (clipboardText != null)
            {
                // Disabling the command rejects a paste that would produce text failing the regex;
                // a null clipboard result leaves the command enabled.
                if (!TextInputIsValid(clipboardText))
                {
                    e.CanExecute = false;
                    e.Handled = true;
                }
            }
        }

        private double StringToDouble(string input)
        {
            double result;
            //  The Null Case
            if (input == DefaultText)
            {
                //  Force to minimum
                return Minimum;
            }
            //  Try and Parse the double, or force minimum
            if (!string.IsNullOrEmpty(input) &&
                double.TryParse(input, System.Globalization.NumberStyles.Number, CultureInfo.CurrentUICulture, out result))
            {
                // NumberStyles.Number also allows signs and thousands separators, though the input
                // regex limits what can be typed.
                return result;
            }
            //  Return the Default
            return Minimum;
        }
        private string DoubleToString(double input)
        {
            //  Did we Force the minimum?
            if (input <= Minimum)
            {
                // Values at or below Minimum are shown as DefaultText rather than a number.
                return DefaultText;
            }
            return string.Format(CultureInfo.CurrentUICulture, "{0:0.0}", input);
        }
    }
}
