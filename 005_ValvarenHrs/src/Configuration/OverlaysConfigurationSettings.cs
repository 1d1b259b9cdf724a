/*
 * Reads site-level overlay display settings from the overlay configuration file through the shared
 * HrsConfiguration instance and exposes them as settable properties. The constructor calls
 * UpdateConfiguration once, and any later call re-reads every value and overwrites whatever
 * callers assigned in the meantime. When a lookup fails, the class falls back to its own
 * constants, and boolean lookups that succeed with a null value fall back the same way. The text
 * colour is read through TryGetColorConfiguration, and the orientation font heights and viewport
 * percentage are bundled into a TextOverlaysFontSizeMinMax.
 */
using System;
using System.Windows.Media;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Defines configuration settings for a ImageDisplayControl
    /// </summary>
    public class OverlaysConfigurationSettings
    {
        #region private variables

        /// <summary>
        /// Fallback values, each assigned only when the matching lookup fails or, for the booleans,
        /// when it returns null.
        /// </summary>
        private const string overlaysFontNameDefaultValue = "Arial";
        private const int overlaysMaxFontSizeDefaultValue = 16;
        private const int overlaysMinFontSizeDefaultValue = 0;
        private const bool overlaysShowAnnotationsDefaultValue = true;
        private const bool overlaysShowScaleDefaultValue = true;
        private const bool overlaysShowMGNavigationIndicatorDefaultValue = true;
        private const int overlaysImageViewportSizeFull = 70;
        private const int overlaysImageViewportSizeMinimum = 40;
        /// <summary>
        /// Serves as the fallback for both ImageViewportPercentage and OrientationPercentage.
        /// </summary>
        private const double overlaysImageViewportPercentage = 0d;
        private const int overlaysOrientationMinFontValue = 10;
        private const int overlaysOrientationMaxFontValue = 10;
        /// <summary>
        /// Fallback for the integer reading of the orientation viewport key that feeds
        /// OrientationFontInfo, kept separate from the floating-point reading stored in
        /// OrientationPercentage.
        /// </summary>
        private const int overlaysOrientationViewportPercentageDefaultValue = 0;

        /// <summary>
        /// Shared singleton captured in the constructor; UpdateConfiguration and
        /// TryGetColorConfiguration read every value through it.
        /// </summary>
        private HrsConfiguration _hrsConfiguration;
        #endregion
        #region constructors

        public OverlaysConfigurationSettings()
        {
            _hrsConfiguration = HrsConfiguration.Instance;
            // The properties are filled immediately, so a new instance already reflects the
            // current configuration; the setters let callers override values until the next
            // UpdateConfiguration call.
            UpdateConfiguration();
        }
        #endregion

        #region public methods
        public string FontName { get; set; }
        public int MaxFontSize { get; set; }
        public int MinFontSize { get; set; }
        public Boolean ShowAnnotations { get; set; }
        public Boolean ShowScale { get; set; }
        public Boolean ShowMGNavigationIndicator { get; set; }
        public int ImageViewportSizeFull { get; set; }
        public int ImageViewportSizeMinimum { get; set; }
        public double ImageViewportPercentage { get; set; }
        /// <summary>
        /// Holds the orientation viewport percentage key read as a floating-point value, while
        /// OrientationFontInfo gets the same key read as an integer.
        /// </summary>
        public double OrientationPercentage { get; set; }

        public Color TextOverlaysColor { get; set; }

        /// <summary>
        /// configuration of the overlay orientation font
        /// </summary>
        public string OrientationFontName { get; set; }
        /// <summary>
        /// Rebuilt by UpdateConfiguration from the orientation minimum height, maximum height and
        /// viewport percentage keys, passed in that order.
        /// </summary>
        public TextOverlaysFontSizeMinMax OrientationFontInfo { get; set; }


        /// <summary>
        /// Update configuration sets all of the image display configuration information based
        /// on the HRS configuration settings for image display. 
        /// </summary>
        public void UpdateConfiguration()
        {
            string fontName;
            // Each lookup below targets the same configuration file at site level; when the Try
            // method returns false the class constant is used instead, so a missing font name
            // gives Arial.
            if (!_hrsConfiguration.TryGetConfigString(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                    OverlaysConfigurationGroup.FontName, out fontName))
            {
                fontName = overlaysFontNameDefaultValue;
            }
            FontName = fontName;
            
            var maxFontSize = 0;
            if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                    OverlaysConfigurationGroup.MaxFontSize, out maxFontSize))
            {
                maxFontSize = overlaysMaxFontSizeDefaultValue;
            }

            MaxFontSize = maxFontSize;

            // The local declared for the maximum is reused to receive the minimum; MaxFontSize is
            // already assigned at this point, so only MinFontSize takes this value, with 0 as its
            // fallback.
            if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   OverlaysConfigurationGroup.MinFontSize, out maxFontSize))
            {
                maxFontSize = overlaysMinFontSizeDefaultValue;
            }

            MinFontSize = maxFontSize;

			// The boolean arrives boxed as a ValueType, so a successful lookup can still yield
			// null; both the failed case and the null case fall back to true, and only a present
			// value is unboxed to bool.
			ValueType showAnnotations;
            if (!_hrsConfiguration.TryGetConfigBool(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   OverlaysConfigurationGroup.ShowAnnotations, out showAnnotations))
            {
                //default value is true
                ShowAnnotations = overlaysShowAnnotationsDefaultValue;
            }
            else
            {
			    if (showAnnotations == null)
                {
					ShowAnnotations = overlaysShowAnnotationsDefaultValue;
                }else
                {
                    ShowAnnotations = ((bool)showAnnotations);
                }
            }


            // Follows the same pattern as ShowAnnotations, so false is kept only when the
            // configuration explicitly supplies it.
            ValueType showScale;
            if (!_hrsConfiguration.TryGetConfigBool(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   OverlaysConfigurationGroup.ShowScale, out showScale))
            {
                //default value is true
                ShowScale = overlaysShowScaleDefaultValue;
            }
            else
            {
			    if (showScale == null)
                {
					ShowScale = overlaysShowScaleDefaultValue;
                }else
                {
                    ShowScale = ((bool)showScale);
                }
            }

			ValueType showNavigationIndicator;
            if (!_hrsConfiguration.TryGetConfigBool(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   OverlaysConfigurationGroup.ShowMGNavigationIndicator, out showNavigationIndicator))
            {
                //default value is true
                ShowMGNavigationIndicator = overlaysShowMGNavigationIndicatorDefaultValue;
            }
            else
            {
			    if (showNavigationIndicator == null)
                {
					ShowMGNavigationIndicator = overlaysShowMGNavigationIndicatorDefaultValue;
                }else
                {
                    ShowMGNavigationIndicator = ((bool)showNavigationIndicator);
                }
            }

			// An out argument is always written by the callee, so this initial value is replaced;
			// on a failed lookup the explicit assignment in the failure branch is what supplies
			// 70.
			int imageViewport = overlaysImageViewportSizeFull;
            if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                    OverlaysConfigurationGroup.ImageViewportSizeFull, out imageViewport))
            {
                ImageViewportSizeFull = overlaysImageViewportSizeFull;
            }else
            {
                ImageViewportSizeFull = imageViewport;
            }

			// The same applies here: a missing minimum viewport size key yields 40 through the
			// failure branch.
			imageViewport = overlaysImageViewportSizeMinimum;
			if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
													OverlaysConfigurationGroup.ImageViewportSizeMinimum, out imageViewport))
			{
				ImageViewportSizeMinimum = overlaysImageViewportSizeMinimum;
			}
			else
			{
				ImageViewportSizeMinimum = imageViewport;
			}

			// The floating-point result is also boxed; it is unboxed to double only when the
			// lookup succeeds, and a missing key gives 0.
			ValueType imageViewportPerc;
			if (!_hrsConfiguration.TryGetConfigFloatingPoint(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
													OverlaysConfigurationGroup.ImageViewportPercentage, out imageViewportPerc))
			{
				ImageViewportPercentage = overlaysImageViewportPercentage;
			}
			else
			{
				ImageViewportPercentage = (double)imageViewportPerc;
			}

			// This is the same key that is read as an integer for OrientationFontInfo further
			// down, read here as floating point; a missing key falls back to the image viewport
			// default of 0.
			ValueType orientationPerc;
			if (!_hrsConfiguration.TryGetConfigFloatingPoint(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
													OverlaysConfigurationGroup.OrientationViewportPercentage, out orientationPerc))
			{
				OrientationPercentage = overlaysImageViewportPercentage;
			}
			else
			{
				OrientationPercentage = (double)orientationPerc;
			}

			// White is the result whenever the RGB key cannot be read; TryGetColorConfiguration
			// already outputs white in that case, and the failure branch assigns white again.
			Color color = Color.FromRgb(255,255,255);
			if(!TryGetColorConfiguration(out color))
			{
				TextOverlaysColor = Color.FromRgb(255, 255, 255);
			}else
            {
				TextOverlaysColor = color;
            }

			// The orientation minimum and maximum font heights each fall back to 10 independently,
			// so a site can set one without the other.
			int orientationFontSize = 0;
            if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   OverlaysConfigurationGroup.OrientationMinFontSize, out orientationFontSize))
            {
                orientationFontSize = overlaysOrientationMinFontValue;
            }

			int maxOrientationFontSize = 0;
            if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   OverlaysConfigurationGroup.OrientationMaxFontSize, out maxOrientationFontSize))
            {
                maxOrientationFontSize = overlaysOrientationMaxFontValue;
            }

			int orientationViewportPercentage = 0;
            if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   OverlaysConfigurationGroup.OrientationViewportPercentage, out orientationViewportPercentage))
            {
                orientationViewportPercentage = overlaysOrientationViewportPercentageDefaultValue;
            }

            // The three orientation values are bundled into a new object on every update, in the
            // same min, max, percentage order that GetTextFontSize uses.
            OrientationFontInfo = new TextOverlaysFontSizeMinMax(orientationFontSize, maxOrientationFontSize, orientationViewportPercentage);

			string orientationFontName;
            // The orientation font name falls back to the Arial constant, not to whatever FontName
            // was read above.
            if (!_hrsConfiguration.TryGetConfigString(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                    OverlaysConfigurationGroup.OrientationFontName, out orientationFontName))
            {
                orientationFontName = overlaysFontNameDefaultValue;
            }

            OrientationFontName = orientationFontName;
            

        }


		/// <summary>
		/// Reads three components from the text colour key and reports through its return value
		/// whether the key was found; when it was not, the out colour is white.
		/// </summary>
		private bool TryGetColorConfiguration(out Color textOverlaysColor)
		{
			short red, blue, green;
			if (!_hrsConfiguration.TryGetConfigRGB(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
													OverlaysConfigurationGroup.TextOverlaysColor, out red, out blue, out green))
			{
				textOverlaysColor = Color.FromRgb(255, 255, 255);
				return false;
			}

			// Each short component is cast to byte to build an opaque colour with Color.FromRgb.
			textOverlaysColor = Color.FromRgb((byte)red, (byte)blue, (byte)green);
			return true;
		}

		#endregion

       
       
    }
}
