/*
 * Exposes the desktop's monitor layout to the .NET settings system as a read-only
 * DesktopInformation setting, built from the monitors held by the HrsConfiguration singleton. The
 * constructor subscribes to two singleton events. A change to the monitor set raises
 * PropertyChanged with the provider's type name. An update to one monitor first replaces that
 * monitor in ApplicationSettings.Instance.DesktopInformation and then raises PropertyChanged named
 * MonitorUpdated. SetPropertyValues only logs, so nothing written through the settings system
 * reaches the store.
 */
namespace Valvaren.Hrs.Configuration
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Configuration;
    using System.Globalization;
    using System.Linq;
    using Valvaren.Hrs.Input;


    internal class MonitorConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
    {
        static private log4net.ILog _log = log4net.LogManager.GetLogger(typeof (ViewMenuConfigurationSettingsProvider));

        private string _applicationName;
        private HrsConfiguration _hrsConfiguration;
        
        public MonitorConfigurationSettingsProvider()
        {
            _applicationName = this.GetType().ToString();
            _hrsConfiguration = HrsConfiguration.Instance;  // This is a singleton
            // Unlike the other providers, no configuration file is loaded here; monitor data comes
            // from the singleton's Monitors and its two monitor events.
            _hrsConfiguration.MonitorsChanged += MonitorsChanged;
            _hrsConfiguration.MonitorUpdated += MonitorUpdated;
        }

        ~MonitorConfigurationSettingsProvider()
        {
            _hrsConfiguration.ConfigurationChanged -= MonitorsChanged;
            _hrsConfiguration = null;
        }

        /// <summary>
        /// Carries no monitor detail: the property name is the type name, which leaves listeners to
        /// re-read DesktopInformation as a whole.
        /// </summary>
        private void MonitorsChanged(object sender, EventArgs  e)
        {
            _log.Debug(string.Format(CultureInfo.InvariantCulture,
                                     "MonitorsChanged: Monitor calibration settings changed"));

            OnPropertyChanged(this.GetType().ToString());
        }

        /// <summary>
        /// Handles a change to a single monitor, identified by the GUID text carried in
        /// PropertyName; the Guid constructor throws if that text is null or not a valid GUID.
        /// </summary>
        private void MonitorUpdated(object sender, PropertyChangedEventArgs e)
        {
            _log.Debug(string.Format(CultureInfo.InvariantCulture,
                                     "MonitorUpdated: Monitor calibration settings changed"));
           
            // Get the monitor information from the HrsConfiguration and update it....
            Guid monitorGuid = new Guid(e.PropertyName);
            Valvaren.Hrs.Configuration.MonitorInformation changedMonitor = HrsConfiguration.Instance.OneMonitorChanged(monitorGuid);
            
            // Two MonitorInformation types are involved, hence the full names: the configuration
            // one returned by the singleton is converted into the one stored in
            // DesktopInformation.
            Valvaren.Hrs.MonitorInformation monitor = new Valvaren.Hrs.MonitorInformation(changedMonitor);
            // The replacement happens before the event is raised, so listeners that read
            // DesktopInformation in response already see the updated monitor.
            ApplicationSettings.Instance.DesktopInformation.ReplaceMonitorInformation(monitor);

            // raise the Monitor Updated event
            OnPropertyChanged("MonitorUpdated".ToString());
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged 

        #region SettingsProvider

        public override void Initialize(String name, NameValueCollection col)
        {
            base.Initialize(this.ApplicationName, col);
        }

        public override String ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty settingProperty in collection)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                                         "GetPropertyValues for SettingProperty {0}.",
                                         settingProperty.Name));

                // A new DesktopInformation is built on every call, so each read reflects the
                // singleton's current monitors.
                if (string.Compare(settingProperty.Name, "DesktopInformation", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Monitors are sorted by Index, so their order in DesktopInformation follows
                    // that index rather than the order in which the singleton holds them.
                    DesktopInformation desktopInformation = new DesktopInformation
                                        (from mi in HrsConfiguration.Instance.Monitors
                                                                orderby mi.Index
                                                                select new Valvaren.Hrs.MonitorInformation(mi));
                                        
                    SettingsPropertyValue value = new SettingsPropertyValue(settingProperty);
                    value.PropertyValue = desktopInformation;
                    value.SerializedValue = desktopInformation;
                    value.IsDirty = false;

                    values.Add(value);                
                }
                else
                {
                    _log.Warn(string.Format(CultureInfo.InvariantCulture,
                                          "Setting Property {0} is not known by MonitorConfigurationSettingsProvider.",
                                          settingProperty.Name));
                }
               
            }
                
            return values;
        }

        /// <summary>
        /// Only logs each value's name and dirty state; nothing is stored, so monitor settings
        /// cannot be changed through this provider.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            foreach (SettingsPropertyValue settingValue in values)
            {
                _log.Debug(string.Format(CultureInfo.InvariantCulture,
                                         "{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.",
                                         this.Name,
                                         settingValue.Name,
                                         settingValue.IsDirty));
            }                        
        }

        #endregion
         
        #region OnPropertyChanged Method

        /// <summary>
        /// Called with either the type name or MonitorUpdated, which lets listeners tell a
        /// whole-set change from a single-monitor update.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
             EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // OnPropertyChanged Method
    }
}
