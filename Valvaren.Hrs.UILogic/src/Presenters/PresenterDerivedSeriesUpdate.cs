/*
 * Connects a derived-series update view to its presenter. Execute first passes the presenter to
 * the view through Initialize and then starts the view. Terminate asks the same view to close its
 * saving-images dialog. OnUploadStateChanged raises an "UploadState" change on the application
 * dispatcher's thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

using Valvaren.Hrs.Services.SaveDerivedSeries;

namespace Valvaren.Hrs.UILogic.Presenters
{
    public class PresenterDerivedSeriesUpdate : IPresenterDerivedSeriesUpdate, INotifyPropertyChanged
    {
        /// <summary>
        /// A null view is rejected here, so the other methods can use _parameters without checking
        /// it.
        /// </summary>
        public PresenterDerivedSeriesUpdate(IViewDerivedSeriesUpdate parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("ViewDerivedSeriesUpdate");
            }

            _parameters = parameters;
        }
        /// <summary>
        /// Initialize comes first so that the view already holds this presenter when its Execute
        /// runs.
        /// </summary>
        public void Execute()
        {
            _parameters.Initialize(this);
            _parameters.Execute();
        }
        public void Terminate()
        {
            _parameters.CloseSavingImagesDlg();
        }
        public SavedDerivedCaption Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
            }
        }
        /// <summary>
        /// Not stored. Each get returns whatever UploadManager.Instance() gives.
        /// </summary>
        public UploadManager UploadManager
        {
            get
            {
                return UploadManager.Instance();
            }
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        void OnUploadStateChanged()
        {
            if(PropertyChanged != null)
            {
                // If the caller is already on the dispatcher thread, the event is raised at once.
                // Otherwise it is queued to that thread.
                if(Application.Current.Dispatcher.CheckAccess())
                {
                    EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs("UploadState"));
                }
                else
                {
                    // BeginInvoke does not wait, so this method can return before any handler has
                    // run.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs("UploadState"));
                    }));
                }
            }
        }
        #endregion

        #region Data Members

        private SavedDerivedCaption _caption;
        private IViewDerivedSeriesUpdate _parameters;

        #endregion
    }
}
