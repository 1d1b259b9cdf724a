using System;
using System.Windows;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Holds the active (selected) view and tells listeners when it changes; the view hosts set it
    /// when a view is selected.
    /// </summary>
    public static class ActiveViewProvider
    {
        private static IPresenterViewHost _activeView;

        /// <summary>Raised after every assignment of ActiveView.</summary>
        public static event Action ActiveViewChanged;

        /// <summary>The view host of the active view; null when no view is active.</summary>
        public static IPresenterViewHost ActiveView
        {
            get { return _activeView; }
            set
            {
                _activeView = value;
                var handler = ActiveViewChanged;
                if (handler != null)
                {
                    handler();
                }
            }
        }

        public static bool HasActiveView
        {
            get { return ActiveView != null; }
        }

        /// <summary>The managed visual of the active view; null for a view the host draws itself.</summary>
        public static UIElement ActiveVisual
        {
            get { return ActiveView != null ? ActiveView.Visual : null; }
        }

        public static IViewContext ActiveViewContext
        {
            get { return ActiveView != null ? ActiveView.ViewContext : null; }
        }

        /// <summary>
        /// True when the active view is a 2D view drawn by the host (it has no managed visual), so
        /// its commands go to the host's command target.
        /// </summary>
        public static bool IsView2D
        {
            get { return HasActiveView && ActiveVisual == null; }
        }
    }

    /// <summary>
    /// All view hosts that are running; a host adds itself when it executes and leaves when it
    /// terminates.
    /// </summary>
    public static class AllViewHosts
    {
        private static readonly System.Collections.Generic.List<IPresenterViewHost> _viewHosts = new System.Collections.Generic.List<IPresenterViewHost>();

        public static System.Collections.Generic.IEnumerable<IPresenterViewHost> ViewHosts
        {
            get { return _viewHosts; }
        }

        internal static void Add(IPresenterViewHost viewHost)
        {
            if (!_viewHosts.Contains(viewHost))
            {
                _viewHosts.Add(viewHost);
            }
        }

        internal static void Remove(IPresenterViewHost viewHost)
        {
            _viewHosts.Remove(viewHost);
        }
    }

    /// <summary>
    /// The element commands are executed against when no managed view takes them; class command
    /// bindings registered on GlobalTarget handle them there.
    /// </summary>
    public static class CommandTargetProvider
    {
        private sealed class HrsCommandTarget : FrameworkElement
        {
        }

        private static HrsCommandTarget _commandTarget;

        /// <summary>The type class command bindings are registered on.</summary>
        public static Type GlobalTarget
        {
            get { return typeof(HrsCommandTarget); }
        }

        /// <summary>The one instance of GlobalTarget, built on first use.</summary>
        public static System.Windows.IInputElement CommandTarget
        {
            get
            {
                if (_commandTarget == null)
                {
                    _commandTarget = new HrsCommandTarget();
                }
                return _commandTarget;
            }
        }
    }
}
