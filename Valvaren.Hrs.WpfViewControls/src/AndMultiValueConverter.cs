/*
 * Combines several bound values with a logical AND for WPF multi-bindings, and it converts in one
 * direction only.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace Valvaren.Hrs.WpfViewControls
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class AndMultiValueConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {

            // OfType drops any entry that is not a bool, including null or unset values. An empty
            // array, or one with no bools in it, therefore gives true.
            return !values.OfType<bool>().Any(v => !v);
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
