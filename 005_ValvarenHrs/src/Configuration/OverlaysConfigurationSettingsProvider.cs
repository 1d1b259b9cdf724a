/*
 * Exposes one read-only setting, OverlaysSettings, whose value is a single
 * OverlaysConfigurationSettings object that is refreshed from the overlays configuration file on
 * each request. The constructor loads that file and subscribes to HrsConfiguration change events.
 * When one of twelve overlay groups in that file changes, the provider raises PropertyChanged so
 * listeners know to fetch the value again. GetPropertyValues calls UpdateConfiguration before
 * handing the object out, and SetPropertyValues writes nothing back.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using Valvaren.Hrs;
using log4net;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// OverlaysConfigurationSettingsProvider.
    /// </summary>
    internal sealed class OverlaysConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        #region Fields

        private static ILog _log = LogManager.GetLogger(typeof(OverlaysConfigurationSettingsProvider));
        /// <summary>
        /// Backing store for ApplicationName; the constructor sets it to the provider's full type
        /// name.
        /// </summary>
        private string _applicationName;
        /// <summary>
        /// Created once in the constructor and returned on every request, so all consumers share
        /// the same instance and see each refresh.
        /// </summary>
        private OverlaysConfigurationSettings _configurationSettings;

        #endregion

        #region Constructors

        public OverlaysConfigurationSettingsProvider()
            : base()
        {
            _applicationName = this.GetType().ToString();
            // The file is loaded before the change subscription is made, and the settings object
            // is created last. The object is filled only when GetPropertyValues calls
            // UpdateConfiguration.
            HrsConfiguration.Instance.LoadConfigurationFile(OverlaysConfigurationGroup.ConfigurationFile);
            HrsConfiguration.Instance.ConfigurationChanged += new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);
            _configurationSettings = new OverlaysConfigurationSettings();
        }

        private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
        {
            // Events for other files, and for groups of this file that are not listed below, are
            // ignored.
            if (e.ConfigurationFile == OverlaysConfigurationGroup.ConfigurationFile)
            {
                if (e.ConfigurationGroup == OverlaysConfigurationGroup.FontName ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.MaxFontSize ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.MinFontSize ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.ShowAnnotations ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.ShowScale ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.ImageViewportSizeFull ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.ImageViewportSizeMinimum ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.ImageViewportPercentage ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.OrientationViewportPercentage ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.TextOverlaysColor ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.OrientationFontName ||
                    e.ConfigurationGroup == OverlaysConfigurationGroup.ShowMGNavigationIndicator)
                {
                    _log.Debug(string.Format(CultureInfo.InvariantCulture, "Configuration Changed in Configuration File: {0} Configuration Group {1}", e.ConfigurationFile, e.ConfigurationGroup));
                    // The argument is the provider's type name, not a settings property name.
                    // Handlers therefore cannot tell which group changed and must re-read the
                    // whole OverlaysSettings value.
                    OnPropertyChanged(this.GetType().ToString());
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region SettingsProvider Members

        public override void Initialize(string name, NameValueCollection col)
        {
            // The name argument is not used; the base is initialized with ApplicationName instead.
            base.Initialize(ApplicationName, col);
        }              

        public override string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty prop in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture, "GetPropertyValues for SettingProperty {0}.", prop.Name));

                // The match is ordinal and ignores case. Any other name is logged as a warning and
                // omitted from the result.
                if(string.Compare(prop.Name,"OverlaysSettings",StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Refreshes the shared object in place before it is returned, so earlier
                    // holders of the same reference see the new values too.
                    _configurationSettings.UpdateConfiguration();

                    SettingsPropertyValue spv = new SettingsPropertyValue(prop);
                    spv.PropertyValue = _configurationSettings;
                    spv.SerializedValue = _configurationSettings;
                    spv.IsDirty = false;

                    values.Add(spv);
                }
                else 
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture, "Setting Property {0} is not known by OverlaysConfigurationSettingsProvider.", prop.Name));
                }
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            //Do nothing because this is internal only.  Not supported in this provider.
        }

        #endregion

        #region Private Methods

        private void OnPropertyChanged(string propertyName)
        {
            // The property name passed in becomes the event argument. This is the only place in
            // this class where PropertyChanged is raised.
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
