/*
 * Turns a bool into Visibility, with the ConverterParameter string deciding which bool value hides
 * the element, and it converts in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Valvaren.Hrs.WpfViewControls
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a bool and the parameter a string that bool.Parse accepts. A null
            // parameter makes bool.Parse throw.
            bool reverseVisibility = (bool)value;
            bool targetValue = bool.Parse((string)parameter);

            // The element is visible only when the value equals the parameter. With "True", true
            // shows and false collapses. With "False", true collapses and false shows.
            if ((reverseVisibility ^ targetValue))
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
