/*
 * Keeps one color in three linked forms as dependency properties: PickerColor,
 * hue/saturation/brightness, and red/green/blue bytes. A change to any of them runs a static
 * callback that recomputes the others, either through ColorToHSBConverter or by replacing single
 * channels. Each callback writes a derived value only when it differs from what is already stored.
 * SliderColor holds the fully bright form of the current hue and saturation, and a binding turns
 * it into SliderBrush. Mouse dragging over the color image moves a crosshair, and a key handler
 * pushes each edit in the RGB text boxes to its source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Valvaren.Hrs.WpfViewControls.PresetEditor
{
    public partial class ColorPicker : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// The constructor binds SliderBrush one-way to SliderColor. Setting SliderBrush locally
        /// would replace that binding.
        /// </summary>
        public static readonly DependencyProperty SliderBrushProperty = DependencyProperty.Register("SliderBrush",
          typeof(LinearGradientBrush), typeof(ColorPicker));

        /// <summary>
        /// SliderColor has no change callback. Within this class only OnHSBChanged writes it.
        /// </summary>
        public static readonly DependencyProperty SliderColorProperty =
      DependencyProperty.Register("SliderColor",
      typeof(Color), typeof(ColorPicker));

        public static readonly DependencyProperty PickerColorProperty =
           DependencyProperty.Register("PickerColor",
           typeof(Color), typeof(ColorPicker),
           new FrameworkPropertyMetadata(OnColorChanged));

        /// <summary>
        /// Hue is in degrees 0..360, and saturation and brightness are fractions 0..1, matching
        /// ColorToHSBConverter. All three default to 0, which converts back to black.
        /// </summary>
        public static readonly DependencyProperty HueProperty =
          DependencyProperty.Register("Hue",
          typeof(Double), typeof(ColorPicker),
          new FrameworkPropertyMetadata(OnHSBChanged));

        public static readonly DependencyProperty SaturationProperty =
          DependencyProperty.Register("Saturation",
          typeof(Double), typeof(ColorPicker),
          new FrameworkPropertyMetadata(OnHSBChanged));

        public static readonly DependencyProperty BrightnessProperty =
         DependencyProperty.Register("Brightness",
         typeof(Double), typeof(ColorPicker),
         new FrameworkPropertyMetadata(OnHSBChanged));

        /// <summary>
        /// The channel properties default to 0. Each change is merged into PickerColor by
        /// OnRGBChanged.
        /// </summary>
        public static readonly DependencyProperty RedProperty =
          DependencyProperty.Register("Red",
          typeof(byte), typeof(ColorPicker),
          new FrameworkPropertyMetadata(OnRGBChanged));

        public static readonly DependencyProperty GreenProperty =
          DependencyProperty.Register("Green",
          typeof(byte), typeof(ColorPicker),
          new FrameworkPropertyMetadata(OnRGBChanged));

        public static readonly DependencyProperty BlueProperty =
          DependencyProperty.Register("Blue",
          typeof(byte), typeof(ColorPicker),
          new FrameworkPropertyMetadata(OnRGBChanged));

        #region Instance Properties
        /// <summary>
        /// These wrappers only get and set the dependency values. The synchronizing logic lives in
        /// the registered callbacks, which also run when bindings or styles write the properties.
        /// </summary>
        public Color PickerColor
        {
            get { return (Color)GetValue(PickerColorProperty); }
            set { SetValue(PickerColorProperty, value); }
        }

        public double Hue
        {
            get { return (double)GetValue(HueProperty); }
            set { SetValue(HueProperty, value); }
        }

        public double Saturation
        {
            get { return (double)GetValue(SaturationProperty); }
            set { SetValue(SaturationProperty, value); }
        }

        public double Brightness
        {
            get { return (double)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }

        public byte Red
        {
            get { return (byte)GetValue(RedProperty); }
            set { SetValue(RedProperty, value); }
        }

        public byte Green
        {
            get { return (byte)GetValue(GreenProperty); }
            set { SetValue(GreenProperty, value); }
        }

        public byte Blue
        {
            get { return (byte)GetValue(BlueProperty); }
            set { SetValue(BlueProperty, value); }
        }

        public LinearGradientBrush SliderBrush
        {
            get { return (LinearGradientBrush)GetValue(SliderBrushProperty); }
            set { SetValue(SliderBrushProperty, value); }
        }

        public Color SliderColor
        {
            get { return (Color)GetValue(SliderColorProperty); }
            set { SetValue(SliderColorProperty, value); }
        }
        #endregion

        #endregion

        #region Constructors

        public ColorPicker()
        {
            // Markup bindings that have no explicit source resolve against this control's own
            // properties.
            DataContext = this; //set the window's datacontext to the window itself
            InitializeComponent();

            //bind the slider to the brush age
            var mybinding = new Binding
                {
                     Source = this
                   , Path = new PropertyPath("SliderColor")
                   , Mode = BindingMode.OneWay
                   , Converter = new ColorToSliderBrushConverter()
                };

            // The binding is evaluated now with SliderColor's default value and again each time
            // SliderColor changes.
            SetBinding(SliderBrushProperty, mybinding);
        }

        #endregion

        #region Event Handlers

        // Handle Mouse events on top of the _colorsImage
        private void UpdateCrosshairPosition(object sender, MouseEventArgs e)
        {
            // If the Left mouse button is being held down, let's update the position of the cross hair.
            if (e.LeftButton.Equals(MouseButtonState.Pressed))
            {
                // Pass the mouse co-ordinates to see if they are within the area of the _colorsImage
                var position = e.GetPosition(_colorsImage);

                // Limiters to see if the mouse has been moved outside the bounds of the _colorsImage.
                var newX = Helpers.Clamp(position.X, 0, _colorsImage.Width);
                // The position is clamped to 0..Width and 0..Height of the image, so the crosshair
                // stays within the image bounds. Because the image's Width and Height are used, it
                // needs explicit sizes.
                var newY = Helpers.Clamp(position.Y, 0, _colorsImage.Height);

                // Move the cross hair to the new location.
                _crosshair.SetValue(Canvas.LeftProperty, newX);
                // Canvas.Left and Canvas.Top take effect only when the crosshair sits inside a
                // Canvas.
                _crosshair.SetValue(Canvas.TopProperty, newY);
            }
        }
        #endregion
        /// <summary>
        /// When the chosen color changes, this event is fired so that the color can be broken down into its base HSB/RGB properties.
        /// </summary>
        private static void OnColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            //get vars from incoming event
            var colorPicker = (ColorPicker)sender;
            // The HSB and channel properties still hold their values from before this change.
            var eColor = (Color)e.NewValue;

            //prepare to convert rgb type to hsb type
            var converter = new ColorToHSBConverter();

            //converter will convert rgb to hsb ONLY if... 
            var backConvertedColor = (Color)converter.ConvertBack(new[]
                {
                        colorPicker.Hue, 
                        colorPicker.Saturation, 
                        colorPicker.Brightness
                }, null, null, null);

            // HSB is recomputed only when the current HSB no longer maps to the new color. This
            // keeps a hue the user chose for a grey: any hue at saturation 0 gives the same grey,
            // and GetHue would report 0 for it.
            if (eColor != backConvertedColor)
            {
                // Convert returns {hue, saturation, brightness}. For example, pure red (255,0,0)
                // gives {0, 1, 1}.
                var hsbValues = (double[])converter.Convert(eColor, null, null, null);

                // Each of these assignments runs OnHSBChanged while the other two properties may
                // still hold their earlier values.
                colorPicker.Brightness = hsbValues[2];
                colorPicker.Hue = hsbValues[0];
                colorPicker.Saturation = hsbValues[1];
            }

            // The channel properties are compared through an opaque color built from them. When it
            // differs, all three channels are copied, and each copy runs OnRGBChanged.
            if (eColor != (Color.FromRgb(colorPicker.Red, colorPicker.Green, colorPicker.Blue)))
            {
                colorPicker.Red = eColor.R;
                colorPicker.Green = eColor.G;
                colorPicker.Blue = eColor.B;
            }
        }

        /// <summary>
        /// When the hue, saturation or brightness are changed then the color is reconstructed based on those values.
        /// </summary>
        private static void OnHSBChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var colorPicker = (ColorPicker)sender;
            var converter = new ColorToHSBConverter();
            var hsbArray = new[]
                {
                    colorPicker.Hue, colorPicker.Saturation, colorPicker.Brightness
                };

            // ConvertBack picks the RGB arrangement from hue/60. For example, hue 120 with
            // saturation 1 and brightness 1 gives (0,255,0).
            var rgbColor = (Color)converter.ConvertBack(hsbArray, null, null, null);
            // ConvertBack always yields an opaque color, so the existing alpha is copied in to
            // keep transparency through HSB edits.
            rgbColor.A = colorPicker.PickerColor.A;

            // An HSB change that maps to the same color, such as a new hue at saturation 0, leaves
            // PickerColor untouched.
            if (colorPicker.PickerColor != rgbColor)
            {
                colorPicker.PickerColor = rgbColor;
            }

            // Brightness is forced to 1, giving the brightest form of the current hue and
            // saturation. For example, hue 0 with saturation 0.5 gives (255,127,127).
            var sliderArray = new[]
                {
                    colorPicker.Hue, colorPicker.Saturation, 1
                };

            colorPicker.SliderColor = (Color)converter.ConvertBack(sliderArray, null, null, null);
        }

        /// <summary>
        /// Starts from the current PickerColor, alpha included, and replaces only the channel whose
        /// property changed. For example, setting red to 200 on (10,20,30) gives (200,20,30) with
        /// the same alpha.
        /// </summary>
        private static void OnRGBChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var colorPicker = (ColorPicker)sender;
            var newValue = (byte)e.NewValue;
            var newColor = colorPicker.PickerColor;

            if (e.Property == RedProperty)
            {
                newColor.R = newValue;
            }
            else if (e.Property == GreenProperty)
            {
                newColor.G = newValue;
            }
            else if (e.Property == BlueProperty)
            {
                newColor.B = newValue;
            }

            // Color is a struct, so newColor is a copy. Assigning it back is what runs
            // OnColorChanged, which then updates HSB.
            if (colorPicker.PickerColor != newColor)
            {
                colorPicker.PickerColor = newColor;
            }
        }
        /// <summary>
        /// Pushes the text to its bound source on each key release, so an RGB value applies while
        /// typing rather than waiting for the binding's own update trigger. The caret is then
        /// placed after the last character.
        /// </summary>
        private void OnRGBKeyUp(object sender, KeyEventArgs e)
        {
            var textBox = (TextBox)sender;
            // GetBindingExpression returns null when Text has no binding. This handler therefore
            // only works on text boxes whose Text is bound.
            var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
            // ReSharper disable PossibleNullReferenceException
            bindingExpression.UpdateSource();
            // ReSharper restore PossibleNullReferenceException
            textBox.CaretIndex = textBox.Text.Length;
        }
    }
}
