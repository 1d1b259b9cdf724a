/*
 * Serves SPR display and derived-image settings to the .NET settings framework by reading them
 * from the shared HrsConfiguration singleton and writing two of them back. The constructor loads
 * the SPR configuration file and subscribes to ConfigurationChanged. A change to the SPR file and
 * group is then re-raised as PropertyChanged, which tells subscribers to re-query values.
 * GetPropertyValues matches each requested setting name case-insensitively, reads it through a
 * typed Try helper, substitutes a fixed default where the code has one, and wraps it with
 * AddValue. SetPropertyValues writes only SprAutomaticallyCreateDerivedImages and
 * SprShowOriginalSeries.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using log4net;
using Valvaren.Hrs;
using EventHelper = Valvaren.Hrs.EventHelper;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// SPRSettingsConfigurationSettingsProvider. Provides a provider and a mechanism for accessing the SPR
    /// settings.
    /// </summary>
    internal sealed class SPRSettingsConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
		private static readonly ILog _log = LogManager.GetLogger(typeof(SPRSettingsConfigurationSettingsProvider));        

        /// <summary>
        /// Set to the runtime type's full name by the constructor; Initialize passes this value to
        /// the base class in place of the name it receives.
        /// </summary>
        private string _applicationName;
        /// <summary>
        /// Shared singleton that every read and write goes through; the finalizer sets it to null
        /// after unsubscribing.
        /// </summary>
        private HrsConfiguration _hrsConfiguration;
		#region Constructors

		public SPRSettingsConfigurationSettingsProvider()
		{
			_applicationName = this.GetType().ToString();
			_hrsConfiguration = HrsConfiguration.Instance;
			// The SPR file is loaded here, before the first lookup, so that the Try helpers can
			// later read entries from it.
			_hrsConfiguration.LoadConfigurationFile(SPRSettingsConfigurationGroup.ConfigurationFile);
			_hrsConfiguration.ConfigurationChanged += ConfigurationChanged;
		}

        ~SPRSettingsConfigurationSettingsProvider()
        {
			_hrsConfiguration.ConfigurationChanged -= ConfigurationChanged;
			_hrsConfiguration = null;
        }

			/// <summary>
			/// Other files and groups raise the same event, so only a change to both the SPR file
			/// and the SPR group is forwarded. The property name passed on is the provider's type
			/// name, not a setting name, so subscribers learn only that some SPR setting changed.
			/// </summary>
			private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
			{
				if (e.ConfigurationFile == SPRSettingsConfigurationGroup.ConfigurationFile &&
					e.ConfigurationGroup == SPRSettingsConfigurationGroup.ConfigurationGroup)
				{
					_log.Debug(string.Format(CultureInfo.InvariantCulture, "Configuration Changed in Configuration File: {0} Configuration Group {1}", e.ConfigurationFile,
						e.ConfigurationGroup));

					OnPropertyChanged(this.GetType().ToString());
				}
			}

		#endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged event. Provides a mechanism for the application to notfify subscribers that SPR settings have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region SettingsProvider Overrides

        /// <summary>
        /// The incoming name is ignored, so the provider is always registered under
        /// ApplicationName.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection col)
        {
            base.Initialize(ApplicationName, col);
        }

        public override string ApplicationName
        {
            get
            {
                return _applicationName;
			}
            set
            {
                _applicationName = value;
            }
        }


        /// <summary>
        /// Names that match no branch are logged and left out of the result, so the returned
        /// collection can hold fewer entries than were requested.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty setting in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture, "GetPropertyValues for SettingProperty {0}.", setting.Name));

                if (string.Compare(setting.Name, "SprAutomaticallyCreateDerivedImages", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bool autoCreateDerivedImages = true;
                    // A failed lookup is logged and the default value true is returned.
                    if (!TryGetAutomaticallyCreateDerivedImagesConfiguration(out autoCreateDerivedImages))
                    {
                        autoCreateDerivedImages = true;
                        _log.Warn(string.Format(CultureInfo.InvariantCulture, "Failed to retrieve Property {0} setting default value \"true\" SPRSettingsConfigurationSettingsProvider.", setting.Name));
                    }
                    AddValue(values, setting, autoCreateDerivedImages);
                }
                else if (string.Compare(setting.Name, "SprShowOriginalSeries", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // TryGetBool yields false when the lookup fails, so a missing entry reads as
                    // false, the same as this initial value.
                    bool showOriginalSeries = false;
                    TryGetBool(SPRSettingsConfigurationGroup.ShowOriginalSeries, out showOriginalSeries);
                    AddValue(values, setting, showOriginalSeries);
                }
                else if (string.Compare(setting.Name, "MaxTomosynthesisAcquisitionDirectionVariance", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // A failed lookup is not checked here; the value is whatever TryGetDouble
                    // produced from the string it got back.
                    double maxTomosynthesisAcquisitionDirectionVariance = 0.00;
                    TryGetDouble(SPRSettingsConfigurationGroup.MaxTomosynthesisAcquisitionDirectionVariance, out maxTomosynthesisAcquisitionDirectionVariance);
                    AddValue(values, setting, maxTomosynthesisAcquisitionDirectionVariance);
                }
                else if (string.Compare(setting.Name, "DefaultZoomToFitAnatomy", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bool defaultZoomToFitAnatomy = false;
                    TryGetBool(SPRSettingsConfigurationGroup.DefaultZoomToFitAnatomy, out defaultZoomToFitAnatomy);
                    AddValue(values, setting, defaultZoomToFitAnatomy);
                }
                else if (string.Compare(setting.Name, "MaxTomoSlabThickness", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    int maxTomoSlabThickness = 121;
                    // The value is read through the integer helper, and a failed lookup replaces
                    // whatever it left with 121.
                    if (!TryGetLong(SPRSettingsConfigurationGroup.MaxTomoSlabThickness, out maxTomoSlabThickness))
                    {
                        maxTomoSlabThickness = 121;
                    }
                    AddValue(values, setting, maxTomoSlabThickness);
                }
                else if (string.Compare(setting.Name, "RefreshZTFAVolumeComplete", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    bool refreshZTFAVolumeComplete = false;
                    TryGetBool(SPRSettingsConfigurationGroup.RefreshZTFAVolumeComplete, out refreshZTFAVolumeComplete);
                    AddValue(values, setting, refreshZTFAVolumeComplete);
                }
                else if (string.Compare(setting.Name, "MgLateralityLabelOffset", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    double mgLateralityLabelOffset;
                    // Unlike the variance setting above, a failed lookup here is replaced by the
                    // default 0.25.
                    if(!TryGetDouble(SPRSettingsConfigurationGroup.MgLateralityLabelOffset, out mgLateralityLabelOffset))
                    {
                        mgLateralityLabelOffset = 0.25;
                    }
                    AddValue(values, setting, mgLateralityLabelOffset);
                }
                else
                {
					_log.Warn(string.Format(CultureInfo.InvariantCulture, "Setting Property '{0}' is not known by SPRSettingsConfigurationSettingsProvider.", setting.Name));
                }
            }
            return values;
        }

        /// <summary>
        /// The values are written back only for the two names handled below; IsDirty is logged but
        /// does not decide whether a value is written. A write failure is logged and the loop goes
        /// on to the next value.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            foreach (SettingsPropertyValue propertyValue in values)
            {
				_log.Debug(string.Format(CultureInfo.InvariantCulture, "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.", this.Name, propertyValue.Name, propertyValue.IsDirty));

                if (string.Compare(propertyValue.Name, "SprAutomaticallyCreateDerivedImages", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The cast assumes PropertyValue holds a boxed bool; any other type throws
                    // InvalidCastException, which ends the whole call.
                    var autoCreateDerivedImages = (bool) propertyValue.PropertyValue; 
                    if (!TrySetAutomaticallyCreateDerivedImagesConfiguration(autoCreateDerivedImages))
                    {
                        _log.Error(string.Format(CultureInfo.InvariantCulture, "Setting Property {0} failed SPRSettingsConfigurationSettingsProvider.", propertyValue.Name));
                    }
                }
                else if (string.Compare(propertyValue.Name, "SprShowOriginalSeries", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!TrySetBool(SPRSettingsConfigurationGroup.ShowOriginalSeries, (bool)propertyValue.PropertyValue))
                    {
						_log.Error("Setting Property ShowOriginalSeries failed in SPRSettingsConfigurationGroup.");
                    }
                }
                else
                {
					_log.Warn(string.Format(CultureInfo.InvariantCulture, "Setting Property {0} is not known by SPRSettingsConfigurationSettingsProvider.", propertyValue.Name));
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The out value comes from the boxed result even when the lookup reports failure, and is
        /// false only when nothing was boxed. The caller overrides it with true whenever this
        /// returns false.
        /// </summary>
        private bool TryGetAutomaticallyCreateDerivedImagesConfiguration(out bool value)
        {
            ValueType temp;
            bool result = _hrsConfiguration.TryGetConfigBool(SPRSettingsConfigurationGroup.ConfigurationFile,
                                    ConfigurationLevel.Base,
                                    SPRSettingsConfigurationGroup.AutomaticallyCreateDerivedImages, out temp);
            if (temp != null)
            {
                value = (bool)temp;
            }
            else
            {
                value = false;
            }
            return result;
        }

        private bool TrySetAutomaticallyCreateDerivedImagesConfiguration(bool automaticallyCreateDerivedImages)
        {
            // This write goes to the User level, whereas every read and the ShowOriginalSeries
            // write use the Base level.
            return _hrsConfiguration.TrySetConfigBool(SPRSettingsConfigurationGroup.ConfigurationFile,
                                    ConfigurationLevel.User,
                                    SPRSettingsConfigurationGroup.AutomaticallyCreateDerivedImages, automaticallyCreateDerivedImages);
        }

        /// <summary>
        /// PropertyValue and SerializedValue hold the same object. IsDirty is false, so a freshly
        /// read value counts as unchanged until the caller assigns it.
        /// </summary>
        private static void AddValue<T>(SettingsPropertyValueCollection values, SettingsProperty setting, T v)
        {
            SettingsPropertyValue value = new SettingsPropertyValue(setting);
            value.PropertyValue = v;
            value.SerializedValue = v;
            value.IsDirty = false;
            values.Add(value);
        }
        /// <summary>
        /// Forwards the event through EventHelper, with this provider as the sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        private bool TrySetBool(string entry, bool value)
        {
            return _hrsConfiguration.TrySetConfigBool(SPRSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, entry, value);
        }

        private bool TryGetBool(string entry, out bool value)
        {
            ValueType temp;
            bool result = _hrsConfiguration.TryGetConfigBool(SPRSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, entry, out temp);

            // The boxed value is used only if the lookup succeeded and returned one; any other
            // outcome gives false.
            if (result == true && temp != null)
            {
                value = (bool)temp;
            }
            else
            {
                value = false;
            }
            return result;
        }

        private bool TryGetLong(string entry, out int value)
        {
            // The out value and the result come straight from the integer config lookup.
            return _hrsConfiguration.TryGetConfigLong(SPRSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, entry, out value);
        }

        private bool TrySetLong(string entry, int value)
        {
            return _hrsConfiguration.TrySetConfigLong(SPRSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, entry, value);
        }

        /// <summary>
        /// The entry is stored as text and parsed with the invariant culture, so "0.25" reads as
        /// 0.25 whatever the machine's locale. The parse runs even when the lookup fails, and its
        /// result is returned alongside the lookup's success flag.
        /// </summary>
        private bool TryGetDouble(string entry, out double value)
        {
            string stringValue;
            bool result = _hrsConfiguration.TryGetConfigString(SPRSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, entry, out stringValue);
            value = Convert.ToDouble(stringValue, CultureInfo.InvariantCulture);
            return result;
        }

        private bool TrySetDouble(string entry, double value)
        {
            // The conversion uses the current culture, while TryGetDouble parses with the
            // invariant culture.
            string stringValue = Convert.ToString(value);
            return _hrsConfiguration.TrySetConfigString(SPRSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, entry, stringValue);
        }

        #endregion
    }
}
