using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Valvaren.Hrs.WpfViewControls.PresetEditor
{
    /// <summary>
    /// The brush of the colour picker's brightness slider: the slider colour at the top, fading to
    /// black at the bottom.
    /// </summary>
    public class ColorToSliderBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Color))
            {
                return DependencyProperty.UnsetValue;
            }

            return new LinearGradientBrush((Color)value, Colors.Black, new Point(0.5, 0), new Point(0.5, 1));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
