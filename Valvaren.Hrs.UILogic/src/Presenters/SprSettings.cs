/*
 * Keeps an editable copy of two SPR preferences, read from the ApplicationSettings singleton when
 * the object is constructed. A property page edits the copy, checks IsDirty, and then either saves
 * the copy to the singleton or discards it. Setters raise "SprSettings" only when a value actually
 * changes. Unlike the MPR page, the event is raised by calling the handlers directly.
 */
using System.ComponentModel;

using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.UILogic.Presenters
{
    internal class SprSettings : IPresenterSprSettings, IPropertyPagePresenter, INotifyPropertyChanged
    {
        /// <summary>
        /// Both fields start equal to the stored SPR settings, so IsDirty is false until a setter
        /// changes one of them.
        /// </summary>
        public SprSettings()
        {
            _automaticallyCreateDerivedImages = ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages;
            _resetSPR = ApplicationSettings.Instance.SprShowOriginalSeries;
        }
        #region IPresenterSprSettings Members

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
                    // Both setters use this same name, so listeners cannot tell from it which of
                    // the two values changed.
                    OnPropertyChanged("SprSettings");
                }
            }
        }
        /// <summary>
        /// Backed by the SprShowOriginalSeries setting.
        /// </summary>
        public bool ResetSPR
        {
            get
            {
                return _resetSPR;
            }
            set
            {
                if (_resetSPR != value)
                {
                    _resetSPR = value;
                    OnPropertyChanged("SprSettings");
                }
            }
        }
        #endregion

        #region IPropertyPagePresenter Members
        public string Name
        {
            get
            {
                return Localized.SPRPreference;
            }
        }
        /// <summary>
        /// True when either field differs from the singleton. For example, a stored false set to
        /// true gives true, and set back to false gives false again.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _automaticallyCreateDerivedImages != ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages ||
                            _resetSPR != ApplicationSettings.Instance.SprShowOriginalSeries;
            }
        }

        /// <summary>
        /// Writes both values and calls Save only when something differs, so an unchanged page
        /// persists nothing.
        /// </summary>
        public void SaveChanges()
        {
            if (IsDirty)
            {
                ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages = _automaticallyCreateDerivedImages;
                ApplicationSettings.Instance.SprShowOriginalSeries = _resetSPR;
                ApplicationSettings.Instance.Save();
            }
        }

        /// <summary>
        /// Reloads both fields from the singleton when they differ.
        /// </summary>
        public void DiscardChanges()
        {
            if (IsDirty)
            {
                _automaticallyCreateDerivedImages = ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages;
                _resetSPR = ApplicationSettings.Instance.SprShowOriginalSeries;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            // The null check means that raising the event with no subscribers does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Data Members
        private bool _automaticallyCreateDerivedImages;
        private bool _resetSPR;

        #endregion
    }
}
