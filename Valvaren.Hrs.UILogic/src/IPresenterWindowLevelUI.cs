namespace Valvaren.Hrs.UILogic
{
    using System;
    using System.Windows;

    /// <summary>
    /// This is the presentation (logic) interface to the Window Level UI View.
    /// </summary>
    public interface IPresenterWindowLevelUI
    {
        /// <summary>
        /// Shows the View.
        /// </summary>
        void Show();

        /// <summary>
        /// Hides the View.
        /// </summary>
        void Hide();

        /// <summary>
        /// Gets and sets if the view is pinned down.
        /// </summary>
        bool IsPinned { get; set; }

        /// <summary>
        /// Gets a value indicating whether the View is visible.
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Gets and sets the location of the popup window containing the view.
        /// </summary>
        Point Position { get; set; }

        /// <summary>
        /// Raised when the view is shown or hidden.
        /// </summary>
        event DependencyPropertyChangedEventHandler IsVisibleChanged;

        event DependencyPropertyChangedEventHandler IsPinnedChanged;

        /// <summary>
        /// Raised when the user closes the view, as opposed to a call to Hide.
        /// </summary>
        event Action UserClosing;

        /// <summary>
        /// Raised when the popup is moved; read Position for the new location.
        /// </summary>
        event Action LocationChanged;
    }
}
