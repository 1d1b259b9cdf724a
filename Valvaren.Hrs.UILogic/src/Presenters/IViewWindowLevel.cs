namespace Valvaren.Hrs.UILogic.Presenters
{
    using System;
    using System.Windows;

    /// <summary>
    /// Defines the interface to the given image window level view.
    /// </summary>
    public interface IViewWindowLevel
    {
        /// <summary>
        /// Data the window level view shows.
        /// </summary>
        WindowLevelUIData WindowLevelUIData { get; }

        /// <summary>
        /// Shows the View.
        /// </summary>
        /// <param name="activeVisual">Presenter displaying the WindowLevelUI.</param>
        void Show(UIElement activeVisual);

        /// <summary>
        /// Hides the View.
        /// </summary>
        /// <param name="cleanUp">Determines if the UI needs cleanup before being hidden..</param>
        void Hide(bool cleanUp);

        /// <summary>
        /// Gets whether the window is visible on screen.
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Gets or sets the pin up or down state of the window.
        /// </summary>
        bool IsPinned { get; set; }
        
        /// <summary>
        /// Gets or sets the location of the popup window containing this control.
        /// </summary>
        Point Position { get; set; }

        /// <summary>
        /// Raised when the view becomes visible or hidden.
        /// </summary>
        event DependencyPropertyChangedEventHandler IsVisibleChanged;

        event DependencyPropertyChangedEventHandler IsPinnedChanged;

        /// <summary>
        /// Raised after the popup moves.
        /// </summary>
        event Action LocationHasChanged;

        /// <summary>
        /// Raised when the user closes the view.
        /// </summary>
        event Action UserClosing;
    }
}
