/*
 * Enables bound controls only when the application reports an MPR license. The bound value itself
 * is ignored, and converting back throws.
 */
using System;
using System.Windows.Data;
using Valvaren.Hrs.Framework.Services;

namespace Valvaren.Hrs.WpfViewControls
{
    [ValueConversion(typeof(Object), typeof(Boolean))]
    public class MprLicenseToEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The license flag is read from the ApplicationServices instance on each conversion. A
            // change in licensing shows only when the binding converts again.
            if(ApplicationServices.Instance.Licenses.HasMprLicense)
            { return true; }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        { throw new NotSupportedException("Cannot convert from a Boolean to an MPR License"); }
    }
}
