using System;
using System.Windows;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Carries whether a view now has focus after a FocusView change.
    /// </summary>
    public class CustomEventArgs : EventArgs
    {
        public CustomEventArgs(bool focusChanged)
        {
            ViewGetsFocus = focusChanged;
        }
        public bool ViewGetsFocus { get; set; }
    }

    /// <summary>
    /// Provides the framework to notify listeners about change in focus view and to fetch the properties of focus view referred.
    /// </summary>
    public static class FocusViewProvider
    {
        /// <summary>
        /// Static event: subscribers are held for the life of the application unless they
        /// unsubscribe.
        /// </summary>
        public static event EventHandler<CustomEventArgs> RaiseFocusEvent;

        private static void OnRaiseFocusEvent(CustomEventArgs e)
        {
            // The sender is null because the provider is static.
            EventHelper.RaiseEvent(RaiseFocusEvent, null, e);
            return;
        }


        static private IPresenterViewHost _focusView;

        /// <summary>
        /// Determines the currently active/focused view.
        /// </summary>
        static public IPresenterViewHost FocusView
        {
            get
            {
                return _focusView;
            }
            set
            {
                _focusView = value;
                // Raised on every assignment, including assigning the same view again or null;
                // ViewGetsFocus is false when focus is cleared.
                OnRaiseFocusEvent(new CustomEventArgs(FocusView != null));
            }
        }

        /// <summary>
        /// Represents whether there is a currently focused view or not.
        /// </summary>
        static public bool HasFocusView
        {
            get
            {
                return FocusView == null ? false : true;
            }
        }

        /// <summary>
        /// Represents the visual of the currently focused view.
        /// </summary>
        static public UIElement FocusVisual
        {
            get
            {
                return FocusView != null ? FocusView.Visual : null;
            }
        }

        /// <summary>
        /// Represents the view context of the currently focused view.
        /// </summary>
        static public IViewContext FocusViewContext
        {
            get
            {
                // Null when no view has focus, which lets callers fall back to another provider
                // with ??.
                return FocusView != null ? FocusView.ViewContext : null;
            }
        }
        
        /// <summary>
        /// Determines whether the focus is on 2D view or not.
        /// </summary>
        static public bool IsView2D
        {
            // Always false, whatever view currently has focus.
            get { return false; }
        }
    }
}
