/*
 * Shows or hides a bound element according to whether the application currently holds an MPR
 * license; one-way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Valvaren.Hrs.Framework.Services;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Converts the availability of an MPR license into a Visibility
    /// </summary>
    [ValueConversion(typeof(object), typeof(Visibility))]
    class MprLicenseToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The bound value is ignored, so the license is read again only when the binding
        /// re-evaluates.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden, unlike Collapsed, keeps the element's layout space when unlicensed.
            return ApplicationServices.Instance.Licenses.HasMprLicense
                        ? Visibility.Visible
                        : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert from a Visibility to an MPR License");
        }
    }
}
