/*
 * Relays changes from a managed window-level dialog presenter to a native dialog controller
 * through HrcAnnotations.Instance. The constructor subscribes to four presenter events, and each
 * handler passes the stored controller pointer and the presenter's current state to the native
 * side. Dispose removes those subscriptions and drops the presenter.
 */
using System;

using System.Windows;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.DisplayProtocolSynchronizer;


namespace Valvaren.Hrs.ImagePresentation.Wrappers
{
    //This class serves as an entry point for the Native to POSITIVE/managed ViewUI
    //it is only being called by the unmanaged NativeCore
    class ManagedUISink : IDisposable
    {
        IPresenterWindowLevelUI _presenter;
        /// <summary>
        /// Held only to be handed back to native calls; this class never allocates or frees it.
        /// </summary>
        unsafe CValvaRenWindowLevelDialogController* _pDlgController;

        public unsafe ManagedUISink(CValvaRenWindowLevelDialogController* pDlgController, IPresenterWindowLevelUI presenter)
        {
            _pDlgController = pDlgController;
            _presenter = presenter;
            // Each subscription here must be matched by a removal in UnlistenEvents, or the
            // presenter keeps this object reachable.
            _presenter.UserClosing += this.UserClosing;
            _presenter.IsPinnedChanged += this.PinnedChanged;
            _presenter.IsVisibleChanged += this.IsVisibleChanged;
            _presenter.LocationChanged += this.LocationChanged;
        }

        private void UnlistenEvents()
        {
            _presenter.IsPinnedChanged -= this.PinnedChanged;
            _presenter.UserClosing -= this.UserClosing;
            _presenter.IsVisibleChanged -= this.IsVisibleChanged;
            _presenter.LocationChanged -= this.LocationChanged;
            // Handlers below read _presenter, so they must not run after this point.
            _presenter = null;
        }

        public void UserClosing()
        {
            // Hiding is done through MtaThread.Execute rather than directly on the thread that
            // raised the event.
            MtaThread.Execute(false, delegate
                {
                    HrcAnnotations.Instance.HideWindowLevelDlg();
                }, null
            );      
        }
        public unsafe void PinnedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The pin flag goes across as 1 or 0, then the location is refreshed for the new pin
            // mode.
            HrcAnnotations.Instance.UserSetPinState(_pDlgController, _presenter.IsPinned ? 1 : 0);
            HrcAnnotations.Instance.UpdateLocationInPinMode(_pDlgController);
        }

        public unsafe void IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HrcAnnotations.Instance.VisibilityChanged(_pDlgController, _presenter.IsVisible);
        }

        public unsafe void LocationChanged()
        {
            HrcAnnotations.Instance.UpdateLocationInPinMode(_pDlgController);
        }

        #region IDisposable Members
        protected virtual void Dispose(Boolean disposing)
        {
            // Only an explicit Dispose unsubscribes; with disposing false nothing happens.
            if (disposing)
            {
                UnlistenEvents();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
