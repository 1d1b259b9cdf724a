using System;
using System.Globalization;
using System.Windows.Data;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Boolean converter which returns <see langword="true"/> if its
    /// input is equal to its parameter, or <see langword="false"/>
    /// otherwise.
    /// </summary>
    /// <remarks>
    /// This currently does only basic comparisons and checking --
    /// for example, `true` as a string parameter is not recognized, and
    /// neither are null values.
    /// </remarks>
    [ValueConversion(typeof(object), typeof(bool))]
    public class IsEqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A null input value throws NullReferenceException here, and a parameter given as a
            // string in XAML never equals a non-string value.
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
