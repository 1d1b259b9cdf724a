using System;
using System.Linq;
using System.Windows;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Presenter of the host UI that shows one view context inside a display area window. The host
    /// joins AllViewHosts while it runs, and becomes the active or focused view when the user
    /// selects or focuses it.
    /// </summary>
    public class ViewHost : IPresenterViewHost
    {
        private readonly IViewHostUI _view;
        private IViewContext _viewContext;

        public ViewHost(IViewHostUI view)
        {
            if (view == null) { throw new ArgumentNullException("view"); }
            _view = view;
        }

        public void Execute(IViewContext viewContext, IntPtr displayAreaWindowHandle)
        {
            _viewContext = viewContext;
            _view.Create(this, displayAreaWindowHandle);
            AllViewHosts.Add(this);
        }

        /// <summary>Shows another context in the same host; declines (false) when none is given.</summary>
        public bool Update(IViewContext newViewContext)
        {
            if (newViewContext == null)
            {
                return false;
            }
            _viewContext = newViewContext;
            _view.Update();
            if (ActiveViewProvider.ActiveView == this)
            {
                ActiveViewProvider.ActiveView = this;
            }
            return true;
        }

        public void Terminate()
        {
            AllViewHosts.Remove(this);
            if (FocusViewProvider.FocusView == this)
            {
                FocusViewProvider.FocusView = null;
            }
            if (ActiveViewProvider.ActiveView == this)
            {
                ActiveViewProvider.ActiveView = null;
            }
            _view.Terminate();
        }

        public void SelectViewContext()
        {
            ActiveViewProvider.ActiveView = this;
        }

        public IViewContext ViewContext
        {
            get { return _viewContext; }
        }

        public void SetFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                FocusViewProvider.FocusView = this;
            }
            else if (FocusViewProvider.FocusView == this)
            {
                FocusViewProvider.FocusView = null;
            }
        }

        public object CreateVisual()
        {
            return _view.Visual;
        }

        public bool DragFeedback()
        {
            return false;
        }

        public void DropHandler()
        {
        }

        public UIElement Visual
        {
            get { return _view.Visual; }
        }

        public void InvalidateUI()
        {
            _view.Invalidate();
        }

        /// <summary>Terminates the host unless Terminate already ran.</summary>
        public void Dispose()
        {
            if (AllViewHosts.ViewHosts.Contains(this))
            {
                Terminate();
            }
        }
    }
}
