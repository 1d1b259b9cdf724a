/*
 * Resolves the text overlay display mode and per-position font sizes, either site-wide through the
 * GENERAL keys or for a named modality. TextMode is set from a mode key during construction and on
 * each UpdateConfiguration call, while GetTextModePerModality performs the same lookup for any
 * modality without changing TextMode. Font sizes are built per position by GetTextFontSize and
 * GetFont, which fall back from the modality key to the GENERAL values, then to the DEFAULT keys,
 * and finally to constants. Two dictionaries cache the results: one for GENERAL and one for the
 * last modality built, whose name is kept in _sequenceModality.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Configuration
{
    public class OverlaysTextModeConfigurationSettings
    {
        #region private variables

        /// <summary>
        /// The accepted mode values, compared without regard to case; FULL also serves as the
        /// fallback when a mode key is missing or holds any other text.
        /// </summary>
        private const string overlaysTextOverlaysModeFullDefaultValue = "FULL";
        private const string overlaysTextOverlaysModeMinimumDefaultValue = "MINIMUM";
        private const string overlaysTextOverlaysModeNoneDefaultValue = "NONE";

        private HrsConfiguration _hrsConfiguration;

        /// <summary>
        /// Mode key read by UpdateConfiguration; when left empty it becomes
        /// OVERLAY.TEXT.MODE.GENERAL on the first update, and because the field is internal it can
        /// be set from elsewhere in the assembly.
        /// </summary>
        internal string _modeConfigName = "";
		/// <summary>
		/// Names the modality whose dictionary is held in _overlaysFontSize; GetTextFontSize
		/// overwrites it on every build, including builds for GENERAL.
		/// </summary>
		internal string _sequenceModality = "";

		/// <summary>
		/// Cache for the most recently built modality dictionary; it is replaced whenever a
		/// modality other than _sequenceModality is requested.
		/// </summary>
		private Dictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> _overlaysFontSize;
		/// <summary>
		/// Cache for the GENERAL font sizes, built once and then kept; GetFont also reads it as the
		/// first fallback for other modalities.
		/// </summary>
		private Dictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> _overlaysGeneral;
        #endregion
        #region constructors

        public OverlaysTextModeConfigurationSettings()
        {
            _hrsConfiguration = HrsConfiguration.Instance;
            // Runs while _modeConfigName is still empty, so the first read always uses the GENERAL
            // mode key.
            UpdateConfiguration();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Defines the Text overlays mode that can display on the canvas. 
        /// </summary>
        public TextOverlaysMode TextMode { get; set; }


        /// <summary>
        /// Update configuration sets all of the image display configuration information based
        /// on the HRS configuration settings for image display. 
        /// </summary>
        public void UpdateConfiguration()
        {
			//check default value
			if(_modeConfigName.Length == 0)
				_modeConfigName = OverlaysConfigurationGroup.TextOverlaysMode + ".GENERAL";

            string generalMode;
            if (!_hrsConfiguration.TryGetConfigString(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                    _modeConfigName, out generalMode))
            {
                generalMode = overlaysTextOverlaysModeFullDefaultValue;
            }

			// Matching ignores case, so a value such as minimum selects Minimal, and any
			// unrecognised text ends up as Full.
			if (String.Compare(generalMode, overlaysTextOverlaysModeFullDefaultValue, StringComparison.OrdinalIgnoreCase) == 0)
            {
                TextMode = TextOverlaysMode.Full;
            }
			else if (String.Compare(generalMode, overlaysTextOverlaysModeMinimumDefaultValue, StringComparison.OrdinalIgnoreCase) == 0)
            {
                TextMode = TextOverlaysMode.Minimal;
            }
			else if (String.Compare(generalMode, overlaysTextOverlaysModeNoneDefaultValue, StringComparison.OrdinalIgnoreCase) == 0)
            {
                TextMode = TextOverlaysMode.None;
            }else
            {
                TextMode = TextOverlaysMode.Full;

            }
        }

		/// <summary>
		/// Configuration per modality
		/// </summary>
        public TextOverlaysMode GetTextModePerModality(string modality)
        {
            string modeValue;
            string configName = OverlaysConfigurationGroup.TextOverlaysMode;
            // modality must not be null, because its Length is read; an empty string selects the
            // GENERAL key, and any other value builds the mode prefix plus a dot and the modality,
            // for example OVERLAY.TEXT.MODE.CT for CT.
            if (modality.Length == 0)
            {
                configName += ".GENERAL";	
            }else
            {
                configName += ".";
                configName += modality;    

            }
            if (!_hrsConfiguration.TryGetConfigString(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                    configName, out modeValue))
            {
                modeValue = overlaysTextOverlaysModeFullDefaultValue;
            }

			if (String.Compare(modeValue, overlaysTextOverlaysModeFullDefaultValue, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return TextOverlaysMode.Full;
            }
			else if (String.Compare(modeValue, overlaysTextOverlaysModeMinimumDefaultValue, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return TextOverlaysMode.Minimal;
            }
			else if (String.Compare(modeValue, overlaysTextOverlaysModeNoneDefaultValue, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return TextOverlaysMode.None;
            }
            else
            {
                return TextOverlaysMode.Full;
            }
        }


        /// <summary>
        /// Returns cached instances where it can: GENERAL or an empty name always yields the
        /// GENERAL cache, and a name equal to _sequenceModality reuses the last modality
        /// dictionary, so changes a caller makes to a returned dictionary persist for later
        /// callers.
        /// </summary>
        public Dictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> GetTextFontSizePerModality(string modality)
        {

            if(modality.Length == 0)
            {
				modality = "GENERAL";
            }

			if (String.Compare(modality, "GENERAL", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_overlaysGeneral != null)
                    return _overlaysGeneral;

                _overlaysGeneral = GetTextFontSize("GENERAL");
                return _overlaysGeneral;

			}else if (String.Compare(modality, _sequenceModality, StringComparison.OrdinalIgnoreCase) == 0 && _overlaysFontSize != null)
				return _overlaysFontSize;

			// GENERAL is built before the modality so that GetFont can fall back on its values;
			// that build sets _sequenceModality to GENERAL, and the modality build that follows
			// sets it to the requested name.
			if (_overlaysGeneral == null)
				_overlaysGeneral = GetTextFontSize("GENERAL");

			_overlaysFontSize = GetTextFontSize(modality);

            return _overlaysFontSize;
        }


		/// <summary>
		/// Builds one entry per position, each holding the minimum height, maximum height and
		/// viewport percentage resolved by GetFont, and as a side effect records the modality in
		/// _sequenceModality.
		/// </summary>
		private Dictionary<TextOverlaysPosition, TextOverlaysFontSizeMinMax> GetTextFontSize(string modality)
        {
            _sequenceModality  = modality;
            var overlaysFontSize = new Dictionary <TextOverlaysPosition,TextOverlaysFontSizeMinMax>();
            string configName=OverlaysConfigurationGroup.TextOverlaysFontSize;
            configName += modality;
            configName += ".";
            // Steps through every numeric enum value from Top_Left to Bottom_Right inclusive,
            // adding each value once to a fresh dictionary, so Add never meets a duplicate key.
            for (var position = TextOverlaysPosition.Top_Left; position <= TextOverlaysPosition.Bottom_Right; position++)
            {
                var fontSize  =  new TextOverlaysFontSizeMinMax(GetFont(modality, configName, ".MIN_FONT_HEIGHT", position),
                                                                GetFont(modality, configName, ".MAX_FONT_HEIGHT", position),
                                                                GetFont(modality, configName, ".IMAGE_VIEWPORT_PERCENTAGE", position));


                overlaysFontSize.Add(position, fontSize);
            }


            return overlaysFontSize;
        
        }

        /// <summary>
        /// Resolves one integer in this order: the modality key; then, for a modality other than
        /// GENERAL, the cached GENERAL value if that cache exists, otherwise the GENERAL key; then
        /// the DEFAULT key; and finally the constant 10, or 0 for the viewport percentage.
        /// </summary>
        private int GetFont(string mod, string configVar,string configFont,TextOverlaysPosition position)
        {
            var overlaysFontSize =0;
            var originalModality = mod;
            // For example, the prefix OVERLAY.TEXT.CT. plus Top_Left plus .MAX_FONT_HEIGHT is
            // upper-cased to OVERLAY.TEXT.CT.TOP_LEFT.MAX_FONT_HEIGHT.
            var configuration = configVar + position.ToString() + configFont;
            if (_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
                                                   configuration.ToUpper(CultureInfo.InvariantCulture), out overlaysFontSize))
            {
                return overlaysFontSize;
            }


            //try general configuration
			if (String.Compare(originalModality, "GENERAL", StringComparison.OrdinalIgnoreCase) != 0)
			{
				//use general info if available
				if (_overlaysGeneral != null)
				{
					// When the GENERAL cache exists its value is final, even if that value itself
					// came from the DEFAULT key or a constant, and the GENERAL key is not read
					// again.
					if (String.Compare(configFont, ".MAX_FONT_HEIGHT", StringComparison.OrdinalIgnoreCase) == 0)
						return _overlaysGeneral[position].MaxFont;
					if (String.Compare(configFont, ".MIN_FONT_HEIGHT", StringComparison.OrdinalIgnoreCase) == 0)
						return _overlaysGeneral[position].MinFont;

					// Any suffix other than the two font heights is treated as the viewport
					// percentage.
					return _overlaysGeneral[position].PercentageFont;
				}

				// Reached only while the GENERAL cache is null, in which case the GENERAL key for
				// this position is read directly.
				configuration = "OVERLAY.TEXT.GENERAL." + position.ToString() + configFont;
				if (_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
										configuration.ToUpper(CultureInfo.InvariantCulture), out overlaysFontSize))
				{
					return overlaysFontSize;
				}	
			}
         
            //Try default

            configuration = "OVERLAY.TEXT.DEFAULT" + configFont;
			// The DEFAULT key has no position part, so one value serves every position, for
			// example OVERLAY.TEXT.DEFAULT.MIN_FONT_HEIGHT; a miss gives 0 for the viewport
			// percentage and 10 for either font height.
			if (!_hrsConfiguration.TryGetConfigLong(OverlaysConfigurationGroup.ConfigurationFile, ConfigurationLevel.Site,
									configuration.ToUpper(CultureInfo.InvariantCulture), out overlaysFontSize))
			{
				if (String.Compare(configFont, ".IMAGE_VIEWPORT_PERCENTAGE", StringComparison.OrdinalIgnoreCase) == 0)
					return 0;

				return 10;
			}

			return overlaysFontSize;
        }
        #endregion
    }
}
