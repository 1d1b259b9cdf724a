/*
 * Serves segmentation settings to the .NET settings framework from the shared HrsConfiguration
 * singleton; it can only be read, since SetPropertyValues does nothing. Like the SPR provider, it
 * loads its own configuration file on construction and re-raises a matching ConfigurationChanged
 * as PropertyChanged. GetPropertyValues handles three names: a core percentage, a list of
 * processing items built from configuration arrays, and a dimming interval Range with a 190 to
 * 4000 default. Processing items come from a list of step names, and for each name three further
 * arrays are looked up under names built from format strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using log4net;
using Valvaren.Hrs;
using EventHelper = Valvaren.Hrs.EventHelper;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Provide access to getting and setting of settings values for segmentation 
    /// </summary>
    class SegmentationConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(SegmentationConfigurationSettingsProvider));        

        private HrsConfiguration _hrsConfiguration;

        public SegmentationConfigurationSettingsProvider()
        {
            ApplicationName = this.GetType().ToString();
			_hrsConfiguration = HrsConfiguration.Instance;
			_hrsConfiguration.LoadConfigurationFile(SegmentationConfigurationGroup.ConfigurationFile);
			_hrsConfiguration.ConfigurationChanged += ConfigurationChanged;
        }

		~SegmentationConfigurationSettingsProvider()
		{
			_hrsConfiguration.ConfigurationChanged -= ConfigurationChanged;
			_hrsConfiguration = null;
		}

		/// <summary>
		/// Forwards only changes to the segmentation file and group, and uses the type name as the
		/// property name, as the SPR provider does.
		/// </summary>
		public void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
		{
			if (e.ConfigurationFile == SegmentationConfigurationGroup.ConfigurationFile &&
				e.ConfigurationGroup == SegmentationConfigurationGroup.ConfigurationGroup)
			{
				_log.Debug(string.Format(CultureInfo.InvariantCulture,
					"Configuration Changed in Configuration File: {0} Configuration Group {1}",
					e.ConfigurationFile, e.ConfigurationGroup));
				OnPropertyChanged(this.GetType().ToString());
			}
		}

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged event. Provides a mechanism for the application to notfify subscribers that segmentation settings have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

	    #endregion

        #region SettingsProvider Overrides

        public override void Initialize(string name, NameValueCollection col)
        {
            base.Initialize(ApplicationName, col);
        }

        /// <summary>
        /// Auto-property initialised by the constructor; Initialize uses it in place of the name it
        /// is given.
        /// </summary>
        public override string ApplicationName { get; set; }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty setting in collection)
            {
                _log.DebugFormat(CultureInfo.InvariantCulture, "SegmentationConfigurationSettingsProvider --> GetPropertyValues for SettingProperty {0}.", setting.Name);

                if (string.Compare(setting.Name, "SegmentationPercentCoresForProcessing", StringComparison.OrdinalIgnoreCase) == 0)
                {
                	int v = 0;
                	// On failure only a warning is logged, and v is still added as the failed
                	// lookup left it.
                	if (!_hrsConfiguration.TryGetConfigLong(SegmentationConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base,
                	                                        SegmentationConfigurationGroup.PercentCoresForProcessing, out v))
                	{
                		_log.WarnFormat(CultureInfo.InvariantCulture,
                		                "SegmentationConfigurationSettingsProvider --> Failed to retrieve Property {0} setting default value 0 SegmentationConfigurationSettingsProvider.",
                		                setting.Name);
                	}
					AddValue(values, setting, v);
                }
                else if (string.Compare(setting.Name, "SegmentationProcessingSteps", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // This value is the List built by GetProcessingItems, which can be empty but
                    // is never null.
                    var steps = GetProcessingItems();
                    SettingsPropertyValue value = new SettingsPropertyValue(setting);
                    value.PropertyValue = steps;
                    value.SerializedValue = steps;
                    value.IsDirty = false;
                    values.Add(value);
                }
                else if (string.Compare(setting.Name, "HuDimmingInterval", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var range = new Range(190, 4000);

                    int min = range.Minimum;
                    int max = range.Maximum;
                    // Both bounds must be read for the configured range to be used, and the second
                    // lookup runs only if the first succeeded. If either fails, the range stays
                    // 190 to 4000, even though min or max may already have been overwritten.
                    if (_hrsConfiguration.TryGetConfigLong(SegmentationConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, SegmentationConfigurationGroup.HuIntervalMin, out min) && _hrsConfiguration.TryGetConfigLong(SegmentationConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base, SegmentationConfigurationGroup.HuIntervalMax, out max))
                    {
                        range = new Range(min, max);
                    }
                    else
                    {
                        _log.WarnFormat(CultureInfo.InvariantCulture,"SegmentationConfigurationSettingsProvider --> Failed to retrieve Property {0} setting default value [{1},{2}] SegmentationConfigurationSettingsProvider.",setting.Name,range.Minimum, range.Maximum);
                    }

                    SettingsPropertyValue value = new SettingsPropertyValue(setting);
                    value.PropertyValue = range;
                    value.SerializedValue = range;
                    value.IsDirty = false;
                    values.Add(value);
                }
                else
                {
					_log.WarnFormat(CultureInfo.InvariantCulture,"SegmentationConfigurationSettingsProvider --> Setting Property {0} is not known by ViewMenuConfigurationSettingsProvider.",setting.Name);
                }
            }
            return values;
        }
        /// <summary>
        /// Values passed in are dropped without any write or log.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // Not supported
        }
        #endregion

        private static void AddValue<T>(SettingsPropertyValueCollection values,SettingsProperty setting, T v)
        {
            SettingsPropertyValue value = new SettingsPropertyValue(setting);
            value.PropertyValue = v;
            value.SerializedValue = v;
            value.IsDirty = false;
            values.Add(value);
        }

        #region Private methods
        /// <summary>
        /// Steps whose three arrays cannot all be read are skipped without a further message,
        /// because GetConfigArray has already logged the failure. Steps whose tag and value counts
        /// differ, or whose constructor throws, are logged and skipped. For example, a step with 2
        /// tags and 3 values adds nothing to the list.
        /// </summary>
        private IEnumerable<SegmentationProcessingItem> GetProcessingItems()
        {
            string[] steps = null;
            GetConfigArray(SegmentationConfigurationGroup.ProcessingSteps, out steps);
            List<SegmentationProcessingItem> processingItems = new List<SegmentationProcessingItem>();

            if (steps == null || steps.Length == 0)
            {
                _log.WarnFormat(CultureInfo.InvariantCulture,"SegmentationConfigurationSettingsProvider --> Could not find config variable {0}. Probably someone messed with emViewer.base",SegmentationConfigurationGroup.ProcessingSteps);
            }
            else
            {
                foreach (string processingStepService in steps)
                {
                    string[] dicomTags;
                    string[] dicomValues;
                    string[] processingStepServices;
                    // The format strings take the step name, so every step owns its own tag, value
                    // and service arrays; the lookups short-circuit at the first array that cannot
                    // be read.
                    if (GetConfigArray(string.Format(SegmentationConfigurationGroup.DicomTagsFormat, processingStepService), out dicomTags) && GetConfigArray(string.Format(SegmentationConfigurationGroup.DicomValuesFormat, processingStepService), out dicomValues) && GetConfigArray(string.Format(SegmentationConfigurationGroup.ProcessingStepsFormat, processingStepService), out processingStepServices))
                    {
                        if (dicomTags.Length == dicomValues.Length)
                        {
                            SegmentationProcessingItem item = null;
                            try
                            {
                                // Any exception from the constructor is caught, so one bad step
                                // does not stop the remaining steps.
                                item = new SegmentationProcessingItem(dicomTags, dicomValues, processingStepServices);
                            }
                            catch (Exception)
                            {
                                _log.WarnFormat(CultureInfo.InvariantCulture, "SegmentationConfigurationSettingsProvider --> Failed to retrieve processing step {0}",processingStepService);
                            }
                            if (item != null)
                            {
                                processingItems.Add(item);
                            }
                        }
                        else
                        {
                            _log.WarnFormat(CultureInfo.InvariantCulture,"SegmentationConfigurationSettingsProvider --> Different number of dicom tags and dicom values for {0} setting SegmentationConfigurationSettingsProvider.",processingStepService);
                        }
                    }
                }
            }

            return processingItems;
        }

        /// <summary>
        /// Returns false only when the lookup fails and leaves no array. The array is then an
        /// empty one.
        /// </summary>
        private bool GetConfigArray(string var, out string[] values)
        {
            if (!_hrsConfiguration.TryGetConfigVectorString(SegmentationConfigurationGroup.ConfigurationFile, ConfigurationLevel.Base,
                var, out values))
            {
                // A failed lookup that still returned an array counts as success; replacing null
                // with an empty array lets callers read Length without a null check.
                if (values == null)
                {
                    _log.WarnFormat(CultureInfo.InvariantCulture,
                        "SegmentationConfigurationSettingsProvider --> Failed to retrieve Property {0} setting SegmentationConfigurationSettingsProvider.",
                        var);
                    values = new string[0];
                    return false;
                }
            }
            return true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
         #endregion
    }}
