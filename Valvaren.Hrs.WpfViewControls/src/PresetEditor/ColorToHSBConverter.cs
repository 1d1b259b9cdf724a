using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Valvaren.Hrs.WpfViewControls.PresetEditor
{
    [ValueConversion(typeof(Color), typeof(double[]))]
    public class ColorToHSBConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts the RGB color values to HUE/Saturation/Brightness 
        /// Hues range from 0 to 360
        /// Saturation/Brightness range from 0 to 1.0 (converted from 0-100 as defined in PhotoShop )
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>an array of doubles with HUE/Saturation/Brightness</returns>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            //get red, green and blue values from incoming color parameter
            var pickerColor = (Color)value;

            //calculate Brightness
            var maxValue = Math.Max(pickerColor.R, Math.Max(pickerColor.G, pickerColor.B));
            var minValue = Math.Min(pickerColor.R, Math.Min(pickerColor.G, pickerColor.B));

            //use System.Drawing.Color structure to calculate hue from RGB
            var drawingColor = System.Drawing.Color.FromArgb(pickerColor.A, pickerColor.R, pickerColor.G, pickerColor.B);

            //brightness values range from 0 to 1
            //hue values typically range from 0 to 360
            var hue = drawingColor.GetHue();
            // Saturation is 1 - min/max, and black (max 0) gets 0 to avoid dividing by zero. For
            // example, RGB (200,100,50) gives 1 - 50/200 = 0.75.
            var saturation = (maxValue == 0) ? 0 : 1d - (1d * minValue / maxValue);
            // For the same colour, brightness is 200/255, about 0.78, and GetHue gives 20.
            var brightness = maxValue / 255d;

            return (new double[] { hue, saturation, brightness });
        }

        /// <summary>
        /// Converts the HSB values back to a Windows Media Color structure (RGB)
        /// Hue Values range from 0 - to 360, Saturation and Bright values range from 0.0 to 1.0
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>a perfect media color</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            //get Hue, Saturation and Bright values out of the incoming array of doubles
            var values = (double[])value;
            var hue = values[0];
            var saturation = values[1];
            var brightness = values[2];

            //determine the value of H'
            var index = (int)(hue / 60d);
            //determine the value of f where f= H' - i
            var shadeValue = (((hue / 60d) - index));
            // Epsilon lifts values slightly before the byte casts truncate them, so floating-point
            // results such as 254.9999 become 255 rather than 254.
            var epsilon = 0.0001;

            //compute white (full colored areas)
            brightness = brightness * 255;
            var brightnessByte = (byte)(brightness + epsilon);

            // shadeColor1 is the lowest channel, shadeColor2 falls as the shade grows, and
            // shadeColor3 rises with it. For hue 20, saturation 0.75 and brightness 200 the shade
            // is 1/3, which gives 50, 150 and 100.
            var shadeColor1 = (byte)((brightness * (1d - saturation)) + epsilon);
            var shadeColor2 = (byte)((brightness * (1d - (shadeValue * saturation))) + epsilon);
            var shadeColor3 = (byte)((brightness * (1d - ((1d - shadeValue) * saturation))) + epsilon);

            //return an RGB color to fill color pickers
            switch (index)
            {
                // Each case is one 60-degree sector of hue and decides which channel holds the
                // full brightness.
                case 1:
                    return Color.FromRgb(shadeColor2, brightnessByte, shadeColor1);
                case 2:
                    return Color.FromRgb(shadeColor1, brightnessByte, shadeColor3);
                case 3:
                    return Color.FromRgb(shadeColor1, shadeColor2, brightnessByte);
                case 4:
                    return Color.FromRgb(shadeColor3, shadeColor1, brightnessByte);
                case 5:
                    return Color.FromRgb(brightnessByte, shadeColor1, shadeColor2);
                // This covers sector 0 (hue below 60) and also hue 360, which gives index 6 and a
                // shade of 0, so both come out red-dominant. The example above returns
                // (200,100,50).
                default:
                    return Color.FromRgb(brightnessByte, shadeColor3, shadeColor1);
            }
        }

        #endregion
    }
}
