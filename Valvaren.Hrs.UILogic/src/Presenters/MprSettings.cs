/*
 * Keeps an editable copy of four MPR preferences, read from the ApplicationSettings singleton when
 * the object is constructed, so a property page can change them without touching the stored
 * settings. Setters reject enum values outside the allowed set, and raise PropertyChanged only
 * when the value really changes. IsDirty compares the copy with the singleton field by field.
 * SaveChanges writes all four values back and persists them, and DiscardChanges reloads them from
 * the singleton.
 */
using System;
using System.ComponentModel;

using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.UILogic.Presenters
{
    internal class MprSettings : IPresenterMprSettings, IPropertyPagePresenter, INotifyPropertyChanged
    {
        /// <summary>
        /// Snapshot of the current settings. Edits stay in these fields until SaveChanges copies
        /// them back, so IsDirty starts out false.
        /// </summary>
        public MprSettings()
        {
            _crosshairLength = ApplicationSettings.Instance.CrosshairLength;
            _automaticallyCreateDerivedImages = ApplicationSettings.Instance.AutomaticallyCreateDerivedImages;
            _MPRVRDisplayTypeForAuxiliaryMonitor = ApplicationSettings.Instance.MprVRDisplayTypeForAuxMonitor;
            _resetMPR = ApplicationSettings.Instance.ShowOriginalSeries;
        }
        #region IPresenterMprSettings Members
        public CrosshairLength CrosshairLength
        {
            get
            {
                return _crosshairLength;
            }
            set
            {
                // Only Long and Short pass. Any other CrosshairLength value, such as one cast from
                // an int, throws before the field is touched.
                if (CrosshairLength.Long != value && value != CrosshairLength.Short)
                {
                    throw new ArgumentException("Valvaren.Hrs.UILogic.Presenters.MprSettings set CrosshairLength - invali argument valid values are CrosshairLength.Long or CrosshairLength.Short", value.ToString());
                }

                // Assigning the value already held does nothing: no event is raised and IsDirty is
                // unchanged.
                if (_crosshairLength != value)
                {
                    _crosshairLength = value;
                    // Every setter in this class passes the same "MprSettings" name, so listeners
                    // cannot tell from the argument which setting changed.
                    OnPropertyChanged("MprSettings");
                }
            }
        }

        public MPRVRDisplayType MPRVRDisplayTypeForAuxMonitor
        {
            get
            {
                return _MPRVRDisplayTypeForAuxiliaryMonitor;
            }
            set
            {
                // MPR, SVR and MIP are the only display types accepted for the auxiliary monitor.
                // Anything else throws ArgumentException.
                if(value != MPRVRDisplayType.MPR && MPRVRDisplayType.SVR != value && MPRVRDisplayType.MIP != value)
                {
                    throw new ArgumentException("Valvaren.Hrs.UILogic.Presenters.MprSettings set MPRVRDisplayTypeForAuxMonitor - invali argument valid values are MPR or SVR or MIP", value.ToString());
                }
                if(_MPRVRDisplayTypeForAuxiliaryMonitor != value)
                {
                    _MPRVRDisplayTypeForAuxiliaryMonitor = value;
                    OnPropertyChanged("MprSettings");
                }
            }
        }

        public bool AutomaticallyCreateDerivedImages
        {
            get
            {
                return _automaticallyCreateDerivedImages;
            }
            set
            {
                if (_automaticallyCreateDerivedImages != value)
                {
                    _automaticallyCreateDerivedImages = value;
                    OnPropertyChanged("MprSettings");
                }
            }
        }
        /// <summary>
        /// Backed by the ShowOriginalSeries setting, both when it is loaded and when it is saved or
        /// compared.
        /// </summary>
        public bool ResetMPR
        {
            get
            {
                return _resetMPR;
            }
            set
            {
                if (_resetMPR != value)
                {
                    _resetMPR = value;
                    OnPropertyChanged("MprSettings");
                }
            }
        }
        #endregion

        #region IPropertyPagePresenter Members
        public string Name
        {
            get
            {
                return Localized.MPRPreference;
            }
        }
        /// <summary>
        /// Compared against the live singleton on every call, so undoing an edit by hand clears the
        /// flag. For example, a stored true switched to false and then back to true gives IsDirty
        /// false.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _crosshairLength != ApplicationSettings.Instance.CrosshairLength ||
                       _automaticallyCreateDerivedImages != ApplicationSettings.Instance.AutomaticallyCreateDerivedImages ||
                       _MPRVRDisplayTypeForAuxiliaryMonitor != ApplicationSettings.Instance.MprVRDisplayTypeForAuxMonitor ||
                       _resetMPR != ApplicationSettings.Instance.ShowOriginalSeries;
            }
        }
        /// <summary>
        /// When nothing differs, the guard skips both the writes and Save. Otherwise all four
        /// values are assigned first and then persisted with a single Save call.
        /// </summary>
        public void SaveChanges()
        {
            if (IsDirty)
            {
                ApplicationSettings.Instance.CrosshairLength = _crosshairLength;
                ApplicationSettings.Instance.AutomaticallyCreateDerivedImages = _automaticallyCreateDerivedImages;
                ApplicationSettings.Instance.MprVRDisplayTypeForAuxMonitor = _MPRVRDisplayTypeForAuxiliaryMonitor;
                ApplicationSettings.Instance.ShowOriginalSeries = _resetMPR;
                ApplicationSettings.Instance.Save();
            }
        }

        /// <summary>
        /// Restores all four fields from the singleton, which makes IsDirty false again.
        /// </summary>
        public void DiscardChanges()
        {
            if (IsDirty)
            {
                _crosshairLength = ApplicationSettings.Instance.CrosshairLength;
                _automaticallyCreateDerivedImages = ApplicationSettings.Instance.AutomaticallyCreateDerivedImages;
                _MPRVRDisplayTypeForAuxiliaryMonitor = ApplicationSettings.Instance.MprVRDisplayTypeForAuxMonitor;
                _resetMPR = ApplicationSettings.Instance.ShowOriginalSeries;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Data Members
        private CrosshairLength _crosshairLength;
        private bool _automaticallyCreateDerivedImages;
        private MPRVRDisplayType _MPRVRDisplayTypeForAuxiliaryMonitor;
        private bool _resetMPR;

        #endregion
    }
}
