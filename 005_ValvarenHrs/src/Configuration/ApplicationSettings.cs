/*
 * Lazily creates one process-wide user settings object on top of ApplicationSettingsBase. Each
 * property reads or writes the value stored under its own name, and attributes route it to a
 * dedicated SettingsProvider type. Instance holds the object only through a weak reference, so a
 * new one is built after the old one is collected. The constructor subscribes to every provider
 * that implements INotifyPropertyChanged. A provider's notification is marshalled to the WPF
 * dispatcher, where ReloadProvider drops the cached values of that provider's settings and raises
 * PropertyChanged for each of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using Valvaren.Hrs.FeatureMatrix;
using Valvaren.Hrs.PresentationModel;
using System.Xaml;

namespace Valvaren.Hrs.Configuration
{
    public class ApplicationSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Lock object used only while Instance creates the object, so two threads that find no
        /// live instance cannot both construct one.
        /// </summary>
        private static object _syncLock = new object();
        /// <summary>
        /// Starts with a null target, and the weak reference does not keep the settings object
        /// alive. Once no caller holds the instance and it is collected, the next Instance read
        /// builds a fresh one, which reloads values through the providers.
        /// </summary>
        private static WeakReference _instance = new WeakReference(null);
        /// <summary>
        /// Stores the exact delegate registered with _listeners, so that delegate stays referenced
        /// for as long as this object lives.
        /// </summary>
        private readonly EventHandler<PropertyChangedEventArgs> _handler;

        /// <summary>
        /// Double-checked lazy creation: the lock-free read serves the common case, and the lock is
        /// taken only when no live instance exists.
        /// </summary>
        static public ApplicationSettings Instance
        {
            get
            {
                // Target is copied into a local once, because the collector may clear the weak
                // reference between a null check and a later use.
                ApplicationSettings settings = (ApplicationSettings)_instance.Target;
                if (settings == null)
                {
                    lock (_syncLock)
                    {
                        // Target is read again inside the lock, because another thread may have
                        // created and stored an instance while this one waited.
                        settings = (ApplicationSettings)_instance.Target;
                        if (settings == null)
                        {
                            settings = new ApplicationSettings();
                            // The new instance is returned through the local variable. That local
                            // keeps it strongly referenced until the caller holds it.
                            _instance.Target = settings;
                        }
                    }
                }

                return settings;
            }
        }

        #region previously empty generated settings

        /// <summary>
        /// ApplicationSettingsBase maps each attributed property to a setting of the same name, so
        /// the indexer key string must match the property name exactly. The SettingsProvider
        /// attribute picks the provider type that loads and saves the value. Properties with only a
        /// getter cannot be changed by callers.
        /// </summary>
        [UserScopedSetting()]
        [SettingsProvider(typeof(ShortcutsConfigurationSettingsProvider))]
        public Shortcuts Shortcuts
        {
            get
            {
                return ((Shortcuts)(this["Shortcuts"]));
            }
        }
       
        /// <summary>
        /// The order of the two attributes has no effect; only the provider type matters.
        /// </summary>
        [SettingsProvider(typeof(ViewMenuConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public ViewMenuItems ViewMenuItems
        {
            get
            {
                return ((ViewMenuItems)(this["ViewMenuItems"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(MonitorConfigurationSettingsProvider))]
        public DesktopInformation DesktopInformation
        {
            get
            {
                return ((DesktopInformation)(this["DesktopInformation"]));
            }
        }

        /// <summary>
        /// This setter and the others without a Save call change only the in-memory value; the
        /// value is persisted only when Save runs.
        /// </summary>
        [SettingsProvider(typeof(AnnotationSettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public AnnnotationsSettings AnnnotationsSettings
        {
            get
            {
                return ((AnnnotationsSettings)(this["AnnnotationsSettings"]));
            }
            set
            {
                this["AnnnotationsSettings"] = value;
            }
        }

        /// <summary>
        /// A direct cast throws InvalidCastException when the provider supplies a value of any
        /// other type, including a boxed int for an enum-typed setting.
        /// </summary>
        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public Valvaren.Hrs.CrosshairLength CrosshairLength
        {
            get
            {
                return ((CrosshairLength)(this["CrosshairLength"]));
            }
            set
            {
                this["CrosshairLength"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public MPRVRDisplayType MprVRDisplayTypeForAuxMonitor
        {
            get
            {
                // The unboxing cast needs the stored object to be exactly an MPRVRDisplayType
                // value; a string read back from storage would fail here.
                return ((MPRVRDisplayType)(this["MprVRDisplayTypeForAuxMonitor"]));
            }
            set
            {
                this["MprVRDisplayTypeForAuxMonitor"] = value;
            }
        }

        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public bool AutomaticallyCreateDerivedImages
        {
            get
            {
                // The (bool) cast throws on null or on a string. The settings below that use
                // Convert.ToBoolean accept those instead.
                return ((bool)(this["AutomaticallyCreateDerivedImages"]));
            }
            set
            {
                this["AutomaticallyCreateDerivedImages"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public double ZoomSensitivity
        {
            get
            {
                return ((double)(this["ZoomSensitivity"]));
            }
        }

        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public double ZoomWheelSensitivity
        {
            get
            {
                return ((double)(this["ZoomWheelSensitivity"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public double PanSensitivity
        {
            get
            {
                return ((double)(this["PanSensitivity"]));
            }
        }

        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public double HrsUIScaleFactor
        {
            get
            {
                return ((double)(this["HrsUIScaleFactor"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public ResourceDictionary HrsSkin
        {
            get
            {
                return ((ResourceDictionary)(this["HrsSkin"]));
            }
        }

        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public int WLPresetNumber
        {
            get
            {
                return ((int)(this["WLPresetNumber"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public double SlabThicknessSensitivity
        {
            get
            {
                return ((double)(this["SlabThicknessSensitivity"]));
            }
        }

        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public double SlabThicknessMaximum
        {
            get
            {
                return ((double)(this["SlabThicknessMaximum"]));
            }
        }

        /// <summary>
        /// Each window description is stored as both key and value, so a lookup with an equal key
        /// returns the stored instance.
        /// </summary>
        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public IDictionary<FloatingWindowInformation, FloatingWindowInformation> FloatingWindows
        {
            get
            {
                return ((IDictionary<FloatingWindowInformation, FloatingWindowInformation>)(this["FloatingWindows"]));
            }
            set
            {
                this["FloatingWindows"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public bool VTripEnableGantryTilt
        {
            get
            {
                // Convert.ToBoolean returns false for null and parses strings such as "True". A
                // provider may therefore store this value as text or leave it unset without the
                // getter throwing.
                return Convert.ToBoolean(this["VTripEnableGantryTilt"]);
            }
            // An internal setter means only code in this assembly can change the gantry tilt
            // settings.
            internal set
            {
                this["VTripEnableGantryTilt"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public int VTripMinGantryTiltAngle
        {
            get
            {
                // Convert.ToInt32 returns 0 for null and parses numeric strings. For example, a
                // stored "15" reads back as 15, where a plain (int) cast would throw.
                return Convert.ToInt32(this["VTripMinGantryTiltAngle"]);
            }
            internal set
            {
                this["VTripMinGantryTiltAngle"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public int VTripMaxGantryTiltAngle
        {
            get
            {
                return Convert.ToInt32(this["VTripMaxGantryTiltAngle"]);
            }
            internal set
            {
                this["VTripMaxGantryTiltAngle"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public double VTripMaxGantryTiltSpreadAngle
        {
            get
            {
                return Convert.ToDouble(this["VTripMaxGantryTiltSpreadAngle"]);
            }
            internal set
            {
                this["VTripMaxGantryTiltSpreadAngle"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(AnnotationSettingsConfigurationSettingsProvider))]
        public bool AutoFlag
        {
            get
            {
                return ((bool)(this["AutoFlag"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(AnnotationSettingsConfigurationSettingsProvider))]
        public bool DoNotAskMeAgainStudyIsNotModifiable
        {
            get
            {
                return ((bool)(this["DoNotAskMeAgainStudyIsNotModifiable"]));
            }
            set
            {
                this["DoNotAskMeAgainStudyIsNotModifiable"] = value;
            }
        }

        [SettingsProvider(typeof(AnnotationSettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public bool DoNotAskMeAgainSaveDerivedImage
        {
            get
            {
                return ((bool)(this["DoNotAskMeAgainSaveDerivedImage"]));
            }
            set
            {
                this["DoNotAskMeAgainSaveDerivedImage"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public bool DoNotAskMeAgainCannotFlagMpr
        {
            get
            {
                return ((bool)(this["DoNotAskMeAgainCannotFlagMpr"]));
            }
            set
            {
                this["DoNotAskMeAgainCannotFlagMpr"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(AnnotationSettingsConfigurationSettingsProvider))]
        public bool DoNotAskMeAgainZeusLicence
        {
            get
            {
                return ((bool)(this["DoNotAskMeAgainZeusLicence"]));
            }
            set
            {
                this["DoNotAskMeAgainZeusLicence"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(AnnotationSettingsConfigurationSettingsProvider))]
        public bool DoNotAskMeAgainSaveDerivedSeries
        {
            get
            {
                return ((bool)(this["DoNotAskMeAgainSaveDerivedSeries"]));
            }
            set
            {
                this["DoNotAskMeAgainSaveDerivedSeries"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(LinkingConfigurationSettingsProvider))]
        public bool DoNotAskMeAgainApplyRegistration
        {
            get
            {
                return ((bool)(this["DoNotAskMeAgainApplyRegistration"]));
            }
            // Unlike most setters here, this one persists at once by calling Save after updating
            // the cached value. As a result, a "do not ask again" choice survives even if the
            // application exits without a later save.
            set
            {
                this["DoNotAskMeAgainApplyRegistration"] = value;
                Save();
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(LinkingConfigurationSettingsProvider))]
        public CrossReferenceLinesToShow XRefOption
        {
            get
            {
                return ((CrossReferenceLinesToShow)(this["XRefOption"]));
            }
            set
            {
                this["XRefOption"] = value;
                // Save writes every dirty setting through its provider, not only XRefOption.
                Save();
            }
        }

        /// <summary>
        /// Both threshold angles come from the same linking provider as the two settings above. A
        /// reload of that provider therefore refreshes all four together.
        /// </summary>
        [UserScopedSetting()]
        [SettingsProvider(typeof(LinkingConfigurationSettingsProvider))]
        public double CrossReferenceThresholdAngle
        {
            get
            {
                return ((double)(this["CrossReferenceThresholdAngle"]));
            }
        }

        [SettingsProvider(typeof(LinkingConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public double LinkedScrollThresholdAngle
        {
            get
            {
                return ((double)(this["LinkedScrollThresholdAngle"]));
            }
        }

        [SettingsProvider(typeof(LutPresetCommandsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public IEnumerable<Hrs.Input.RoutedHrsCommand> LutPresetCommands
        {
            get
            {
                // The provider must supply an object that implements IEnumerable of
                // RoutedHrsCommand; otherwise this cast throws.
                return ((IEnumerable<Hrs.Input.RoutedHrsCommand>)(this["LutPresetCommands"]));
            }
            set
            {
                this["LutPresetCommands"] = value;
            }
        }

        [SettingsProvider(typeof(OafShortcutsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public IEnumerable<Hrs.Input.RoutedHrsCommand> OafShortcutCommands
        {
            get
            {
                return ((IEnumerable<Hrs.Input.RoutedHrsCommand>)(this["OafShortcutCommands"]));
            }

            set
            {
                this["OafShortcutCommands"] = value;
            }
        }

        [SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        [UserScopedSetting()]
        public bool ShowOriginalSeries
        {
            get
            {
                // ShowOriginalSeries and SprShowOriginalSeries are read through Convert, while
                // their paired AutomaticallyCreateDerivedImages settings use a strict cast.
                return Convert.ToBoolean(this["ShowOriginalSeries"]);
            }
            set
            {
                this["ShowOriginalSeries"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SPRSettingsConfigurationSettingsProvider))]
        public bool SprAutomaticallyCreateDerivedImages
        {
            get
            {
                return ((bool)(this["SprAutomaticallyCreateDerivedImages"]));
            }
            set
            {
                this["SprAutomaticallyCreateDerivedImages"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SPRSettingsConfigurationSettingsProvider))]
        public bool SprShowOriginalSeries
        {
            get
            {
                return Convert.ToBoolean(this["SprShowOriginalSeries"]);
            }
            set
            {
                this["SprShowOriginalSeries"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SPRSettingsConfigurationSettingsProvider))]
        public double MaxTomosynthesisAcquisitionDirectionVariance
        {
            get
            {
                return ((double)(this["MaxTomosynthesisAcquisitionDirectionVariance"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SPRSettingsConfigurationSettingsProvider))]
        public int MaxTomoSlabThickness
        {
            get
            {
                // Unlike the Convert-based getters, this strict int cast throws when the provider
                // returns null or a string.
                return ((int)(this["MaxTomoSlabThickness"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SPRSettingsConfigurationSettingsProvider))]
        public bool DefaultZoomToFitAnatomy
        {
            get
            {
                return Convert.ToBoolean(this["DefaultZoomToFitAnatomy"]);
            }
            set
            {
                this["DefaultZoomToFitAnatomy"] = value;
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SPRSettingsConfigurationSettingsProvider))]
        public bool RefreshZTFAVolumeComplete
        {
            get
            {
                return Convert.ToBoolean(this["RefreshZTFAVolumeComplete"]);
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SPRSettingsConfigurationSettingsProvider))]
        public double MgLateralityLabelOffset
        {
            get
            {
                return Convert.ToDouble(this["MgLateralityLabelOffset"]);
            }
        }


        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public bool WheelScrollBySlab
        {
            get
            {
                // Convert.ToBoolean already yields a bool, so the outer cast does not change the
                // result.
                return ((bool)(Convert.ToBoolean(this["WheelScrollBySlab"])));
            }
            set
            {
                this["WheelScrollBySlab"] = value;
            }
        }

        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(UISettingsConfigurationSettingsProvider))]
        public bool PowerScrollBySlab
        {
            get
            {
                return ((bool)(Convert.ToBoolean(this["PowerScrollBySlab"])));
            }
            set
            {
                this["PowerScrollBySlab"] = value;
            }
        }


        
        
        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(WindowLevelConfigurationSettingsProvider))]
        public WindowLevelConfigurationSettings WindowLevelSettings
        {
            get
            {
                // The cast yields null when the stored value is null and throws when it is an
                // object of another type.
                return (WindowLevelConfigurationSettings)this["WindowLevelSettings"];
            }
        }
        
        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(WindowLevel3DPresetsSettingsProvider))]
        public WindowLevel3DPresetsSettings Presets3DSettings
        {
            get
            {
                return (WindowLevel3DPresetsSettings)this["Presets3DSettings"];
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(HmiConfigurationSettingsProvider))]
        public HmiConfigurationSettings HmiConfigurationSettings
        {
            get
            {
                return ((HmiConfigurationSettings)(this["HmiConfigurationSettings"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(PowerScrollConfigurationSettingsProvider))]
        public bool PSEnable
        {
            get
            {
                // The power scroll settings all come from one provider, so a single reload of that
                // provider refreshes the whole group at once.
                return ((bool)(this["PSEnable"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(PowerScrollConfigurationSettingsProvider))]
        public int PSSpeedRegion
        {
            get
            {
                return ((int)(this["PSSpeedRegion"]));
            }
        }
        
        [UserScopedSetting()]
        [SettingsProvider(typeof(PowerScrollConfigurationSettingsProvider))]
        public Valvaren.Hrs.PresentationModel.ScrollMode PSMode
        {
            get
            {
                // The stored object must be a boxed ScrollMode for this unboxing to succeed.
                return ((Valvaren.Hrs.PresentationModel.ScrollMode)(this["PSMode"]));
            }
        }

        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(PowerScrollConfigurationSettingsProvider))]
        public Valvaren.Hrs.PresentationModel.ScrollInteractionMode PSActivation
        {
            get
            {
                return ((Valvaren.Hrs.PresentationModel.ScrollInteractionMode)(this["PSActivation"]));
            }
        }

        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(PowerScrollConfigurationSettingsProvider))]
        public Valvaren.Hrs.PresentationModel.ScrollDirection PSOrientation
        {
            get
            {
                return ((Valvaren.Hrs.PresentationModel.ScrollDirection)(this["PSOrientation"]));
            }
        }

        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(OverlaysConfigurationSettingsProvider))]
        public OverlaysConfigurationSettings OverlaysSettings
        {
            get
            {
                return (OverlaysConfigurationSettings)this["OverlaysSettings"];
            }
        }

        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(OverlaysTextModeSettingsProvider))]
        public OverlaysTextModeConfigurationSettings TextOverlaysModeSettings
        {
            get
            {
                return (OverlaysTextModeConfigurationSettings)this["TextOverlaysModeSettings"];
            }
        }

        [UserScopedSetting()]
        [global::System.Configuration.SettingsProvider(typeof(TraceConfigurationSettingsProvider))]
        public Valvaren.Hrs.TraceMode TraceMode
        {
            get
            {
                return ((Valvaren.Hrs.TraceMode)(this["TraceMode"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SegmentationConfigurationSettingsProvider))]
        public int SegmentationPercentCoresForProcessing
        {
            get
            {
                // The value is returned exactly as the provider supplies it; nothing here clamps
                // it to any range.
                return ((int)(this["SegmentationPercentCoresForProcessing"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SegmentationConfigurationSettingsProvider))]
        public IEnumerable<SegmentationProcessingItem> SegmentationProcessingSteps
        {
            get
            {
                return ((IEnumerable<SegmentationProcessingItem>)(this["SegmentationProcessingSteps"]));
            }
        }

        [UserScopedSetting()]
        [SettingsProvider(typeof(SegmentationConfigurationSettingsProvider))]
        public Range HuDimmingInterval
        {
            get
            {
                // A strict cast, so the provider must return a Range instance or null.
                return ((Range)(this["HuDimmingInterval"]));
            }
        }

        #endregion previously empty generated settings

        /// <summary>
        /// Field initializers run before the constructor body, so this collection exists by the
        /// time the constructor registers providers with it.
        /// </summary>
        private readonly WeakPropertyChangedEventListeners _listeners = new WeakPropertyChangedEventListeners();

        /// <summary>
        /// The constructor is private, so Instance is the only way to create the object.
        /// </summary>
        private ApplicationSettings()
        {
            // Synchronized marks this settings object as synchronized and is expected to return
            // the same object. The check stops construction if it ever hands back another object,
            // because the object Instance caches would then not be the synchronized one.
            var settings = Synchronized(this);
            if (!ReferenceEquals(settings, this))
            {
                throw new InvalidOperationException(
                    "ApplicationSettingsBase.Synchronized is returning a different reference.");
            }

            // The method-group conversion creates the delegate once, so one handler instance is
            // shared by every registration below.
            _handler = PropertyChangedHandler;

         
            
            // Spring is not thread safe so providers are not thread safe. The team does not 
            // want to implement their own thread unsafety protection so lets listen for notification that change has occurred
            // so that we can reload the provider
            foreach (SettingsProvider sprovider in Providers)
            {
                // Providers that do not implement INotifyPropertyChanged are skipped. Their
                // settings are reloaded only when ReloadProvider is called directly with their
                // type name.
                INotifyPropertyChanged notifyProvider = sprovider as INotifyPropertyChanged;
                if (notifyProvider != null)
                {
                    // Registration goes through _listeners instead of a direct += subscription on
                    // the provider.
                    _listeners.AddListener(notifyProvider, _handler);
                }
            }
        }


        /// <summary>
        /// The event's PropertyName is read as a provider type name, not a setting name;
        /// ReloadProvider matches it against provider types.
        /// </summary>
        private void PropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Airborne situations can have two different threads trying to notify here at the same time
            // Some of the settings use Spring, which is not thread safe, so we'll have to send this back to the main thread for doing this work
            string providerName = e.PropertyName;
            // The name is copied to a local before queuing. BeginInvoke returns at once and runs
            // the reload later on the thread of Application.Current's dispatcher, so notifications
            // from several threads are processed one at a time there. Application.Current must be
            // non-null when a provider notifies.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Func<bool>(() =>
            {
                // The reload runs at Normal priority after work already queued, so readers on that
                // thread may briefly still see the old cached values.
                ReloadProvider(providerName);
                return true;
            }));
        }


        /// <summary>
        /// providerName must be the full type name of the provider as given by Type.ToString, for
        /// example "Valvaren.Hrs.Configuration.LinkingConfigurationSettingsProvider"; a short name
        /// or any other string matches nothing and no setting is reloaded.
        /// </summary>
        public void ReloadProvider(string providerName)
        {
            // When PropertyValues is null, nothing is reloaded and no event is raised.
            if (this.PropertyValues != null)
            {
                // Load all settings with the respective settings provider
                foreach (SettingsProperty setting in Properties)
                {
                    // The provider type's full name is compared exactly and case-sensitively. For
                    // example, if the linking provider raises a notification named after its own
                    // full type name, the four settings that use it are matched here.
                    if (setting != null)
                    {
                        if (setting.Provider != null &&
                            setting.Provider.GetType().ToString() == providerName)
                        {
                            // Remove any cached values from settings provider
                            this.PropertyValues.Remove(setting.Name);
                            PropertyChangedEventArgs v = new PropertyChangedEventArgs(setting.Name);
                            // An event is raised for each matched setting, so in the linking
                            // example four PropertyChanged events fire, one per setting name.
                            OnPropertyChanged(this, v);
                        }
                    }
                }
            }
        }
    }
}
