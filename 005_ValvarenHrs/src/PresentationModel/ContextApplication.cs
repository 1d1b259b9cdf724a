/*
 * Serves as the process-wide application context. It exposes desktop layout, licences, feature
 * checks, trace mode, the current user, date formats and a set of configured imaging limits as
 * state objects. Most values are read once from ApplicationSettings or the feature matrix when the
 * single instance is built. Only DesktopInformation is refreshed later, through the settings
 * PropertyChanged handler, which can also switch zoom-to-fit on once the desktop becomes
 * calibrated. Instance creates the object lazily under a lock and holds it through a
 * WeakReference. Licence and feature queries pass straight through to HrsLicenseServer and
 * HrsFeatureMatrix.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.PresentationModel
{
    using Configuration;
    using License;
    using ResourceLifetimeManagement;
    using Sal;
    using FeatureMatrix;
    using TraceMode = Valvaren.Hrs.TraceMode;

    public class ContextApplication : IContextApplication, IDispatcherObject
    {
        #region IContextApplication Implementation
        #region Internal Member Variables

        /// <summary>
        /// Exposed as IReadOnlyState; within this class only Application_PropertyChanged assigns
        /// its Value.
        /// </summary>
        private ReadWriteState<DesktopInformation> _desktopInformation;
        private IPrimaryState<string> _imageManipCursor;
        private MemoryBroker _memoryBroker;
        private DateAndTimeFormat _dateTimeFormat;
        private ReadWriteState<TraceMode> _traceMode;
        private PrimaryState<bool> _enableGantryTilt;
        private PrimaryState<double> _minGantryTiltAngle;
        private PrimaryState<double> _maxGantryTiltAngle;
        private PrimaryState<double> _maxGantryTiltSpreadAngle;
        private PrimaryState<bool> _enableB2BPlacement;
        private PrimaryState<bool> _enableBgdAirSuppression;
        /// <summary>
        /// Holds feature availability combined with desktop calibration. The public getter also
        /// ANDs in the DefaultZoomToFitAnatomy setting.
        /// </summary>
        private PrimaryState<bool> _enableZoomToFitAnatomy;
        private PrimaryState<double> _maxTomoDirectionVariance;
        private PrimaryState<int> _maxTomoSlabThickness;
        private PrimaryState<double> _mgLateralityLabelOffset;

        #endregion



        #region Constructor and Destructor


        /// <summary>
        /// Private, so instances come only through Instance. The order of steps matters:
        /// _desktopInformation must be set before _enableZoomToFitAnatomy reads its Calibrated
        /// flag.
        /// </summary>
        private ContextApplication()
        {
            _desktopInformation = new ReadWriteState<DesktopInformation>(ApplicationSettings.Instance.DesktopInformation);
            // Through this delegate, ApplicationSettings.Instance holds a reference to this
            // object; the handler is never removed here.
            ApplicationSettings.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Application_PropertyChanged);
            _imageManipCursor = new PrimaryState<string>();
            _memoryBroker = new MemoryBroker();
            _dateTimeFormat = new DateAndTimeFormat();
            _traceMode = new ReadWriteState<TraceMode>(ApplicationSettings.Instance.TraceMode);
            // These values are copied once. The handler below reacts only to DesktopInformation,
            // so later changes to these settings are not picked up.
            _enableGantryTilt = new PrimaryState<bool>(ApplicationSettings.Instance.VTripEnableGantryTilt);
            _minGantryTiltAngle = new PrimaryState<double>(ApplicationSettings.Instance.VTripMinGantryTiltAngle);
            _maxGantryTiltAngle = new PrimaryState<double>(ApplicationSettings.Instance.VTripMaxGantryTiltAngle);
            _maxGantryTiltSpreadAngle = new PrimaryState<double>(ApplicationSettings.Instance.VTripMaxGantryTiltSpreadAngle);
            _enableB2BPlacement = new PrimaryState<bool>(this.IsFeatureAvailable(AvailableFeatures.ADV_MAMMO_B2B_PLACEMENT));
            _enableBgdAirSuppression = new PrimaryState<bool>(this.IsFeatureAvailable(AvailableFeatures.ADV_MAMMO_BACKGROUND_AIR_SUPPRESSION));
            // True only when the feature is available and every monitor is calibrated.
            _enableZoomToFitAnatomy = new PrimaryState<bool>(this.IsFeatureAvailable(AvailableFeatures.ADV_MAMMO_ZOOM_FIT_ANATOMY) && _desktopInformation.Value.Calibrated);
            _maxTomoDirectionVariance = new PrimaryState<double>(ApplicationSettings.Instance.MaxTomosynthesisAcquisitionDirectionVariance);
            _maxTomoSlabThickness = new PrimaryState<int>(ApplicationSettings.Instance.MaxTomoSlabThickness);
            _mgLateralityLabelOffset = new PrimaryState<double>(ApplicationSettings.Instance.MgLateralityLabelOffset);
        }
        #endregion

        #region Public Refs
        public IReadOnlyState<DesktopInformation> DesktopInformation { get { return _desktopInformation; } }

        public IPrimaryState<string> ImageManipulationCursor
        {
            get
            {
                // Throws InvalidOperationException when read from a thread other than the
                // application dispatcher's.
                Dispatcher.VerifyAccess();

                return _imageManipCursor;
            }
        }

        public IUser CurrentUser
        {
            get
            {
                // Builds a new User wrapper on every read, so two reads give two distinct objects.
                return new User(HrsSal.Instance.GetCurrentUser());
            }
        }

        public IDateAndTimeFormat DTFormat
        {
            get
            {
                return _dateTimeFormat;
            }
        }

        public ILicence GetLicence(LicenceType type, ref LicenceStatus status)
        {
            // For Undefined the server is not asked, status keeps the caller's value, and null is
            // returned.
            if(type != LicenceType.Undefined)
            {
                var licence = new HrsLicense();
                var licStatus = HrsLicense.Status.Unknown;
                // The licence type is passed by its enum name.
                var isLicenceValid = HrsLicenseServer.Instance.TryAcquireLicence(type.ToString(), licence, ref licStatus);
                // Status is written whether or not acquisition succeeds. The conversion is a
                // numeric cast between the two enums.
                status = (LicenceStatus)licStatus;

                if(isLicenceValid)
                {
                    return new Licence(licence, type);
                }
            }
            // Also reached when the server does not grant the licence.
            return null;
        }

        public bool IsFeatureAvailable(AvailableFeatures feature)
        {
            // The enum is passed as its integer value.
            return HrsFeatureMatrix.IsFeatureAvailable((int)feature);
        }

        public bool IsFeatureAvailableEx(AvailableFeatures feature, out FeatureAvailabilityFailureReason reason)
        {
            int tmpReason = 0;
            var success = HrsFeatureMatrix.IsFeatureAvailableEx((int)feature, ref tmpReason);
            // Written whether or not success is true; tmpReason starts at 0.
            reason = (FeatureAvailabilityFailureReason)tmpReason;
            return success;
        }

        public bool GetConfirmedActivity(string activity, ref bool isAllowed)
        {
            // isAllowed is passed through by reference, so after the call it holds whatever
            // HrsFeatureMatrix left there.
            var success = HrsFeatureMatrix.GetConfirmedActivity(activity, ref isAllowed);
            return success;
        }

        public bool SetConfirmedActivity(string activity)
        {
            var success = HrsFeatureMatrix.SetConfirmedActivity(activity);
            return success;
        }

        public IMemoryBroker MemoryBroker { get { return _memoryBroker; } }

        public IReadOnlyState<TraceMode> TraceMode
        {
            get
            {
                return _traceMode;
            }
        }

        public IPrimaryState<bool> EnableGantryTilt
        {
            get
            {
                return _enableGantryTilt;
            }
        }

        public IPrimaryState<double> MinGantryTiltAngle
        {
            get
            {
                return _minGantryTiltAngle;
            }
        }

        public IPrimaryState<double> MaxGantryTiltAngle
        {
            get
            {
                return _maxGantryTiltAngle;
            }
        }

        public IPrimaryState<double> MaxGantryTiltSpreadAngle
        {
            get
            {
                return _maxGantryTiltSpreadAngle;
            }
        }

        /// <summary>
        /// Cached result of SegmentationThreadCount for the percentage stored in _percentCores.
        /// </summary>
        private int _segmentationThreadCount;
        private int _percentCores;
        public int SegmentationThreadCount
        {
            get
            {
                // Recomputes only when the configured percentage differs from the one last used.
                // Both fields start at 0, so a setting of 0 returns 0 without entering this block.
                if(_percentCores != ApplicationSettings.Instance.SegmentationPercentCoresForProcessing)
                {
                    _percentCores = ApplicationSettings.Instance.SegmentationPercentCoresForProcessing;

                    if(_percentCores == 0)
                    {
                        _segmentationThreadCount = 0;
                    }
                    else
                    {
                        decimal totalCores = Environment.ProcessorCount;
                        // Decimal arithmetic keeps the percentage exact before rounding.
                        decimal percentConfiguredCores = _percentCores / 100.0M;

                        // Math.Round on a decimal rounds halves to even. For example, 8 cores at
                        // 30% gives 2.4, which rounds to 2; 5 cores at 50% gives 2.5, which rounds
                        // to 2; 6 cores at 75% gives 4.5, which rounds to 4. No upper clamp is
                        // applied, so 200% of 8 cores gives 16.
                        _segmentationThreadCount = (int)Math.Round(totalCores * percentConfiguredCores);

                        // At least one core
                        if(_segmentationThreadCount == 0)
                        {
                            // For example, 5% of 8 cores is 0.4, which rounds to 0 and is raised
                            // to 1 here.
                            _segmentationThreadCount = 1;
                        }
                    }
                }
                return _segmentationThreadCount;
            }
        }

        public Range HuDimmingInterval
        {
            // Read from the settings on every access rather than cached.
            get { return ApplicationSettings.Instance.HuDimmingInterval; }
        }

        public IPrimaryState<bool> EnableB2BPlacement
        {
            get { return _enableB2BPlacement; }
        }

        public IPrimaryState<bool> EnableZoomToFitAnatomy
        {
            // Returns a new object on every read, combining the stored flag with the current
            // DefaultZoomToFitAnatomy setting. Setting Value on the returned object does not
            // change _enableZoomToFitAnatomy.
            get { return new PrimaryState<bool>(_enableZoomToFitAnatomy.Value && ApplicationSettings.Instance.DefaultZoomToFitAnatomy); }
        }

        public IPrimaryState<bool> EnableBackgroundAirSuppression
        {
            get { return _enableBgdAirSuppression; }
        }

        public IPrimaryState<double> MaxTomosynthesisAcquisitionDirectionVariance
        {
            get { return _maxTomoDirectionVariance; }
        }

        public IPrimaryState<int> MaxTomoSlabThickness
        {
            get { return _maxTomoSlabThickness; }
        }

        public IPrimaryState<double> MgLateralityLabelOffset => _mgLateralityLabelOffset;

        #region Statics

        /// <summary>
        /// Holds the singleton weakly. Once nothing else keeps it alive it can be collected, and
        /// Instance then builds a new one.
        /// </summary>
        private static WeakReference _instance = new WeakReference(null);

        private static object _syncLock = new object();
        #endregion

        #region Event Helpers
        private void Application_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case "DesktopInformation":
                    // Captured before the replacement so the change in calibration can be
                    // detected.
                    var oldCalState = _desktopInformation.Value.Calibrated;
                    _desktopInformation.Value = ApplicationSettings.Instance.DesktopInformation;

                    // Acts only on a change from uncalibrated to calibrated. Losing calibration
                    // leaves the zoom-to-fit flag as it was.
                    if(!oldCalState && _desktopInformation.Value.Calibrated)
                    {
                        _enableZoomToFitAnatomy.Value = IsFeatureAvailable(AvailableFeatures.ADV_MAMMO_ZOOM_FIT_ANATOMY);
                    }
                    break;
            }
        }
        #endregion
        #endregion


        #endregion

        #region ICoreApplication Implementation
        /// <summary>
        /// Resolved from Application.Current on each access, so Application.Current must be set.
        /// </summary>
        public Dispatcher Dispatcher => Application.Current.Dispatcher;

        public static IContextApplication Instance
        {
            get
            {
                // Snippet for thread-safe singleton pattern from MSDN
                // http://msdn.microsoft.com/en-us/library/ff650316.aspx
                var instance = (IContextApplication)_instance.Target;
                if(instance == null)
                {
                    lock(_syncLock)
                    {
                        // Checked again under the lock so that two threads which both saw null
                        // construct only one instance.
                        instance = (IContextApplication)_instance.Target;
                        if(instance == null)
                        {
                            instance = new ContextApplication();
                            _instance.Target = instance;
                        }
                    }
                }

                return instance;
            }

            // Replaces the reference with a new weak one, so an assigned instance is also held
            // weakly. Assigning null makes the next get build a fresh instance.
            set { _instance = new WeakReference(value); }
        }
        #endregion
    }

}
